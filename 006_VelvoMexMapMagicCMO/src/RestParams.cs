/*
 * Holds the settings of one study request: user and handle, project, study, filter and categories,
 * a list of name/value properties and a list of reports with their templates and layouts.
 * ToDisplayString first rebuilds PropertiesXml from the Properties list and then writes the whole
 * object as indented JSON, so the JSON carries both the list and its XML form. ParseReportString
 * replaces the report list from a comma-separated settings string.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using VelvoMex.Encryption;
using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Xml;

namespace VelvoMex.MapMagicCMO
{
    public class RestParams
    {
        #region constructor
        /// <summary>
        /// Sets defaults; CidCsvList and PropertiesXml stay null until set.
        /// </summary>
        public RestParams()
        {
            Project = "";
            ObjType = GeneralStudy;
            UseExisting = false;
            Reports = new List<ReportInfo>();
            Properties = new List<Property>();
            Handle = "";
            UserGroup = "";
            UserLogin = "";
            Study = "";
            StudyDefinition = "";

            Categories = "None";
            Filter = "Clear";

        }
        #endregion

        #region class ReportInfo
        /// <summary>
        /// One selected report; ParseReportString fills every member.
        /// </summary>
        public class ReportInfo
        {
            public string Report { get; set; }
            public string ObjType { get; set; }
            public string Template { get; set; }
            public string Layout { get; set; }
        }
        #endregion

        #region class Property
        public class Property
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }
        #endregion

        #region public properties
        public string Handle { get; set; }
        public string UserGroup { get; set; }
        public string UserLogin { get; set; }
        public string Project { get; set; }
        public string Study { get; set; }
        /// <summary>
        /// Default value for ObjType, set by the constructor.
        /// </summary>
        public const string GeneralStudy = "generalstudy";
        public string ObjType { get; set; }
        public bool UseExisting { get; set; }
        public List<Property> Properties { get; set; }
        public string StudyDefinition { get; set; }
        public string CidCsvList { get; set; }
        public string Filter { get; set; }
        public string Categories { get; set; }
        public string PropertiesXml { get; set; }
        public List<ReportInfo> Reports { get; set; }
        #endregion

        #region ToUrlString
        public string ToUrlString()
        {
            return "";
        }

        #endregion

        #region ToDisplayString
        public string ToDisplayString()
        {
            SetParameterXml();
            // Properties whose value is null, such as an unset CidCsvList, are left out of the
            // JSON.
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings{NullValueHandling = NullValueHandling.Ignore});
        }

        #endregion

        #region SetParameterXml
        public void SetParameterXml()
        {
            // Wraps the list in an anonymous object so the JSON has a Properties array; the
            // conversion turns each item into a repeated Properties element with Name and Value
            // children, all under a root element also named Properties.
            XmlDocument xd = JsonConvert.DeserializeXmlNode(JsonConvert.SerializeObject(new { Properties = Properties }), "Properties");

            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter xw = XmlWriter.Create(sw))
                {
                    xd.WriteTo(xw);
                    xw.Flush();
                    PropertiesXml = sw.GetStringBuilder().ToString();
                    PropertiesXml = PropertiesXml.Substring(39);  //remove <?xml version="1.0" encoding="utf-16"?>
                }
            }
        }
        #endregion

        #region ParseReportString
        /// <summary>
        /// Each entry has the form "type:name".
        /// </summary>
        public void ParseReportString(string aSettingsSelectedReports)
        {
            // A new list is made first, so earlier reports are dropped even when no entry parses.
            Reports = new List<ReportInfo>();

            string[] entries = aSettingsSelectedReports.Split(',');
            foreach (string entry in entries)
            {
                string[] parts = entry.Split(':');
                // Entries without exactly one colon, including empty ones from stray commas, are
                // ignored.
                if (parts.Length == 2) 
                {
                    // For "report.template:Sales", ObjType is "report.template" and both Report
                    // and Template are "Sales".
                    ReportInfo reportInfo = new ReportInfo { Report = parts[1], ObjType = parts[0], Template = parts[1] };
                    // Any type containing "layout" uses the template itself as its layout.
                    if (reportInfo.ObjType.Contains("layout"))
                    {
                        reportInfo.Layout = reportInfo.Template;
                    }
                    else
                    {
                        // Tracing the example, "report.template" becomes Layout "Default.report".
                        reportInfo.Layout = "Default." + reportInfo.ObjType.Replace(".template", "");
                    }

                    Reports.Add(reportInfo);
                }
            }
        }
        
        #endregion
    }

}
