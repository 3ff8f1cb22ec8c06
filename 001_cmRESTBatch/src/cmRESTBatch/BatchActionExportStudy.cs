/*
 * Moves a study's date window and exports its data to a file. The constructor reads project,
 * study, dates, field list and output path from columns 5 to 10, and turns numeric day offsets
 * into dates. Execute fetches the study and rewrites the FirstDate and LastDate properties inside
 * the XML that sits in its JSON. It saves the study with StudyUpdate and only then exports, so the
 * export runs against the new range.
 */
namespace cmRestBatch
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Xml.Linq;
    using Microsoft.VisualBasic.FileIO;
    using Newtonsoft.Json.Linq;
    using VelvoMex;
    using VelvoMex.Internet;

    public class BatchActionExportStudy : BatchAction
    {
        // [0][1]           [2][3]        [4]       [5]      [6]      [7]        [8]        [9]          [10]
        // action, userGroup, userLogin, userPassword, encryptionKey, project, study, firstDate, lastDate, fieldList, outputFileName
        private const int ColProject = 5;
        private const int ColStudy = 6;
        private const int ColFirstDate = 7;
        private const int ColLastDate = 8;
        private const int ColFieldList = 9;
        private const int ColOutputFileName = 10;

        private string Project { get; set; }

        private string Study { get; set; }

        private string FirstDate { get; set; }

        private string LastDate { get; set; }

        private string FieldList { get; set; }

        private string OutputFileName { get; set; }
 
        public override string Description
        {
            get => ActionName;
        }

        public BatchActionExportStudy(string[] aInputFields) : base(aInputFields)
        {
            Project = aInputFields[ColProject];
            Study = aInputFields[ColStudy];
            FirstDate = aInputFields[ColFirstDate];
            LastDate = aInputFields[ColLastDate];
            // Must run after both date columns are read, because a FirstDate offset is counted
            // from the already resolved LastDate.
            ApplyCalculatedDates();
            FieldList = aInputFields[ColFieldList];
            OutputFileName = aInputFields[ColOutputFileName];
        }

        /// <summary>
        /// Integers that don't parse as dates are offsets in days: LastDate "-1" with FirstDate
        /// "-6" become yesterday and six days before yesterday, both written as MM/dd/yyyy. Values
        /// that are already dates, or are neither dates nor integers, stay as typed.
        /// </summary>
        private void ApplyCalculatedDates()
        {
            DateTime dateTime;
            string vOrgFirstDate = FirstDate;
            string vOrgLastDate = LastDate;

            // If not valid date, check if it's an offset in days:
            if (!DateTime.TryParse(LastDate, out dateTime))
            {
                if (Int32.TryParse(LastDate, out int vOffsetDays))
                {
                    DateTime vToDate = DateTime.Now.AddDays(vOffsetDays);
                    // The format drops the time of day taken from DateTime.Now.
                    LastDate = vToDate.ToString("MM/dd/yyyy");
                }
            }

            if (!DateTime.TryParse(FirstDate, out dateTime))
            {
                if (Int32.TryParse(FirstDate, out int vOffsetDays))
                {
                    // The FirstDate offset is applied only when LastDate now parses as a date;
                    // otherwise FirstDate stays as typed.
                    if (DateTime.TryParse(LastDate, out DateTime vLastDate))
                    {
                        DateTime vFromDate = vLastDate.AddDays(vOffsetDays);
                        FirstDate = vFromDate.ToString("MM/dd/yyyy");
                    }
                }
            }

            // Logged as Information only when something changed, showing both the typed and the
            // computed values.
            if (vOrgFirstDate != FirstDate || vOrgLastDate != LastDate)
            {
                Log("FirstDate: " + vOrgFirstDate + " -> " + FirstDate + " LastDate: " + vOrgLastDate + " -> " + LastDate, EventLogEntryType.Information);
            }
        }

        private void SetStudyDate(PdJsonResult aStudyJson, string aFirstDate, string aLastDate)
        {
            // Properties holds an XML document as a string; a missing or empty value leaves the
            // result untouched.
            string vPropertiesXmlStr = aStudyJson.mJson["Properties"]?.ToString();
            if (string.IsNullOrEmpty(vPropertiesXmlStr)) return;
            XDocument vStudyPropertyXDoc = XDocument.Parse(vPropertiesXmlStr);

            // Takes the Value child of the first Property whose Name child is exactly FirstDate; a
            // study without such a property keeps its old first date.
            var vFirstDate = vStudyPropertyXDoc.Descendants("Property")
                                    .Where(p => (string)p.Element("Name") == "FirstDate")
                                    .Select(p => p.Element("Value"))
                                    .FirstOrDefault();

            var vLastDate = vStudyPropertyXDoc.Descendants("Property")
                                    .Where(p => (string)p.Element("Name") == "LastDate")
                                    .Select(p => p.Element("Value"))
                                    .FirstOrDefault();

            if (vFirstDate != null)
            {
                vFirstDate.Value = aFirstDate;
            }

            if (vLastDate != null)
            {
                vLastDate.Value = aLastDate;
            }

            // Update the original JSON: Note: This is XML within a JSON element.
            aStudyJson.mJson["Properties"] =  vStudyPropertyXDoc.ToString();
        }

        public override PdJsonResult Execute(CmRestCmds aRest)
        {
            // The PdJsonResult will have a JSON element with XML data. We need to change date properties in this XML data:
            PdJsonResult vStudyGetRes = aRest.StudyGet(Project, Study);

            SetStudyDate(vStudyGetRes, FirstDate, LastDate);

            // Now update the study object. A failed update stops the row, so no data of the old
            // date range is exported.
            PdJsonResult vUpdateRes = aRest.StudyUpdate(Project, Study, vStudyGetRes.mJson["Properties"]?.ToString(), "", "", "");
            // Any Error entry counts as failure, even when the status is Success.
            if ((vUpdateRes.mResultStatus != PdResult.Status.Success) || (vUpdateRes.mJson["Error"] != null))
            {
                Log(": StudyUpdate error: ", vUpdateRes, EventLogEntryType.Error);
                return vUpdateRes;
            }

            // Runs only after the update succeeded; FieldList is passed through unchanged.
            PdJsonResult vExportRes = aRest.StudyExportData(Project, Study, FieldList );
            if ((vExportRes.mResultStatus != PdResult.Status.Success) || (vExportRes.mJson["Error"] != null))
            {
                Log(": StudyExportData error: ", vExportRes, EventLogEntryType.Error);
                return vExportRes;
            }

            // A successful export without QueryOutput writes an empty file, overwriting any
            // existing one.
            File.WriteAllText(OutputFileName, vExportRes.mJson["QueryOutput"]?.ToString());

            return vStudyGetRes;
        }

        /// <summary>
        /// Lower-case, because Main lowercases the action column before the ordinal comparison.
        /// </summary>
        public static readonly string ActionName = "exportstudy";
    }
}
