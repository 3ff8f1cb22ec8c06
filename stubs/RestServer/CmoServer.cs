// Stand-in for the crash-data REST server: the functions the code base calls, done for real on
// in-memory state seeded from the data folder (server.json, crashes.csv, directory.csv, attrs/,
// import/, Files/). Outputs (PDFs, connection tables) go to the output folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.VisualBasic.FileIO;
using Newtonsoft.Json.Linq;
using VelvoMex.Encryption;

namespace RestServer
{
    /// <summary>
    /// Call resolves every function under one lock over shared in-memory state, in three stages.
    /// Functions that need no session (version, group list, login) answer first. Any other function
    /// must name a Handle opened by Login. Functions not handled at that stage must also name a
    /// Project owned by that user and a Study in it. Attrs read from the attrs folder have no owner
    /// and count as shared, while attrs added through PSRattrAdd belong to the calling user. Added
    /// projects, studies, settings and imported records live only in memory.
    /// </summary>
    public class CmoServer
    {
        class User
        {
            public string Group, Login, Password, UserKey, FullName, Email;
        }

        class Attr
        {
            public string Name, ObjType, Xml;
            public User Owner;
        }

        class Study
        {
            public string Name, StudyDef, Properties = "", Filter = "Clear", Categories = "None";
            public List<string> CaseIds = new List<string>();
            public Dictionary<string, string> Reports = new Dictionary<string, string>();
        }

        class Project
        {
            public User Owner;
            public string Name;
            public List<Study> Studies = new List<Study>();
        }

        readonly object mLock = new object();
        readonly string mDataDir;
        readonly string mOutDir;
        readonly JObject mConfig;
        readonly List<User> mUsers = new List<User>();
        readonly List<Attr> mAttrs = new List<Attr>();
        readonly List<Project> mProjects = new List<Project>();
        readonly List<Dictionary<string, string>> mRecords;
        readonly List<string> mRecordFields;
        readonly Dictionary<string, User> mSessions = new Dictionary<string, User>();
        readonly Dictionary<string, string> mSettingStrings = new Dictionary<string, string>();

        public CmoServer(string aDataDir, string aOutDir)
        {
            mDataDir = aDataDir;
            mOutDir = aOutDir;
            mConfig = JObject.Parse(File.ReadAllText(Path.Combine(aDataDir, "server.json")));
            foreach (var lGroup in mConfig["Groups"])
            {
                foreach (var lUser in lGroup["Users"])
                {
                    mUsers.Add(new User { Group = (string)lGroup["Name"], Login = (string)lUser["Login"], Password = (string)lUser["Password"], UserKey = (string)lUser["UserKey"], FullName = (string)lUser["FullName"], Email = (string)lUser["Email"] });
                }
            }
            foreach (string lFile in Directory.GetFiles(Path.Combine(aDataDir, "attrs")))
            {
                string lName = Path.GetFileName(lFile);
                int lDot = lName.IndexOf('.');
                mAttrs.Add(new Attr { Name = lName.Substring(0, lDot), ObjType = lName.Substring(lDot + 1), Xml = File.ReadAllText(lFile) });
            }
            foreach (var lProject in mConfig["Projects"])
            {
                var lOwner = mUsers.First(aUser => aUser.Group == (string)lProject["Group"] && aUser.Login == (string)lProject["Login"]);
                mProjects.Add(new Project { Owner = lOwner, Name = (string)lProject["Name"], Studies = lProject["Studies"].Select(aStudy => new Study { Name = (string)aStudy["Name"], StudyDef = (string)aStudy["StudyDef"], Properties = (string)aStudy["Properties"] }).ToList() });
            }
            var lRows = ReadCsv(Path.Combine(aDataDir, "crashes.csv"));
            mRecordFields = lRows[0].ToList();
            mRecords = lRows.Skip(1).Select(aRow => mRecordFields.Zip(aRow, (aField, aValue) => new { aField, aValue }).ToDictionary(aPair => aPair.aField, aPair => aPair.aValue)).ToList();
        }

        public static JObject Error(object aError)
        {
            return new JObject { { "Error", JToken.FromObject(aError) } };
        }

        /// <summary>
        /// Runs one REST function; null for a function this server does not know.
        /// </summary>
        public JObject Call(string aFunction, Dictionary<string, string> aParams, string aBaseUrl)
        {
            Func<string, string> P = aName => aParams.TryGetValue(aName, out string lValue) ? lValue : null;
            Func<string, bool> Flag = aName => bool.TryParse(P(aName), out bool lFlag) && lFlag;
            lock (mLock)
            {
                switch (aFunction)
                {
                    case "VersionNH":
                        return new JObject { { "Version", mConfig["Version"] } };
                    case "VersionNHExt":
                        var lVersion = mConfig["Products"][P("Product") ?? ""];
                        return lVersion == null ? Error("Unknown product: " + P("Product")) : new JObject { { "Version", lVersion } };
                    case "ListGroupsNH":
                        return new JObject { { "GroupList", SqlObjects(mConfig["Groups"].Select(aGroup => new XElement("CmSqlObject", new XElement("Name", (string)aGroup["Name"]), new XElement("LoginLogo", (string)aGroup["LoginLogo"])))) } };
                    case "Login":
                    case "CheckLoginNH":
                        return Login(aFunction == "Login", P("UserGroup"), P("UserLogin"), P("UserPassword"), Flag("LogoutIfFound"));
                }
                if (P("Handle") == null || !mSessions.TryGetValue(P("Handle"), out User lUser))
                {
                    return Error("Session handle not found");
                }
                switch (aFunction)
                {
                    case "CheckLogin":
                        return new JObject();
                    case "Logout":
                        mSessions.Remove(P("Handle"));
                        return new JObject();
                    case "ListProjects":
                        return new JObject { { "ProjectList", SqlObjects(mProjects.Where(aProject => aProject.Owner == lUser).Select(aProject => SqlObject(aProject.Name, "project"))) } };
                    case "ProjectAdd":
                        return ProjectAdd(lUser, P("Project"), Flag("UseExisting"));
                    case "ListPSRattrs":
                    case "ListReportTemplates":
                        var lAttrs = mAttrs.Where(aAttr => aAttr.Owner == lUser || (aAttr.Owner == null && Flag("IncludeShared")));
                        if (aFunction == "ListReportTemplates")
                        {
                            lAttrs = lAttrs.Where(aAttr => aAttr.ObjType.EndsWith(".template") && aAttr.ObjType != "filter.template");
                        }
                        return new JObject { { "PSRattrList", SqlObjects(lAttrs.Select(aAttr => SqlObject(aAttr.Name, aAttr.ObjType))) } };
                    case "LoadPSRAttrXML":
                        var lAttr = FindAttr(lUser, P("PSRattr"), P("PSRattrType"));
                        return lAttr == null ? Error("PSR attribute not found: " + P("PSRattr")) : new JObject { { "PSRattrXML", lAttr.Xml } };
                    case "PSRattrAdd":
                        if (mAttrs.Any(aAttr => aAttr.Owner == lUser && aAttr.Name == P("PSRattr") && aAttr.ObjType == P("PSRattrType")))
                        {
                            return Error("PSR attribute already exists: " + P("PSRattr"));
                        }
                        mAttrs.Add(new Attr { Owner = lUser, Name = P("PSRattr"), ObjType = P("PSRattrType"), Xml = "<pdroot />" });
                        return new JObject();
                    case "PSRattrXMLModify":
                        var lOwnAttr = mAttrs.FirstOrDefault(aAttr => aAttr.Owner == lUser && aAttr.Name == P("PSRattr") && aAttr.ObjType == P("PSRattrType"));
                        if (lOwnAttr == null)
                        {
                            return Error("PSR attribute not found: " + P("PSRattr"));
                        }
                        lOwnAttr.Xml = XDocument.Parse(P("PSRattrXML")).ToString();
                        return new JObject();
                    case "GetSettingString":
                        mSettingStrings.TryGetValue(lUser.Group + "/" + lUser.Login + "/" + P("Category") + "/" + P("Name"), out string lValue);
                        return new JObject { { "Value", lValue ?? "" } };
                    case "SetSettingString":
                        mSettingStrings[lUser.Group + "/" + lUser.Login + "/" + P("Category") + "/" + P("Name")] = P("Value") ?? "";
                        return new JObject();
                    case "CoordinateMetadata":
                        var lDef = FindAttr(lUser, P("StudyDefinitionOrQuery"), P("PSRattrType"));
                        return lDef == null ? Error("Study definition not found: " + P("StudyDefinitionOrQuery")) : new JObject { { "Projection", (string)XDocument.Parse(lDef.Xml).Descendants("Projection").FirstOrDefault() ?? "None" } };
                    case "ImportXMLtoDB":
                        return ImportXml(P("XMLtoDB"));
                    case "LDAPUserUpdate":
                        return LdapUserUpdate(P("LDAPQuery") ?? "");
                    case "StudyAdd":
                        return StudyAdd(lUser, P, Flag("UseExisting"));
                }
                var lStudyProject = mProjects.FirstOrDefault(aProject => aProject.Owner == lUser && aProject.Name == P("Project"));
                var lStudy = lStudyProject?.Studies.FirstOrDefault(aStudy => aStudy.Name == P("Study"));
                if (lStudy == null)
                {
                    return Error("Study not found: " + P("Project") + "/" + P("Study"));
                }
                switch (aFunction)
                {
                    case "StudyGet":
                        return new JObject { { "Study", lStudy.Name }, { "StudyDef", lStudy.StudyDef }, { "Properties", lStudy.Properties }, { "Filter", lStudy.Filter }, { "Categories", lStudy.Categories } };
                    case "StudyUpdate":
                        UpdateStudy(lStudy, P);
                        return new JObject();
                    case "StudyAssociateCIDList":
                        lStudy.CaseIds = (P("CIDCSVList") ?? "").Split(',').Select(aId => aId.Trim()).Where(aId => aId.Length > 0).ToList();
                        return new JObject { { "Count", lStudy.CaseIds.Count } };
                    case "ReportAdd":
                        if (FindAttr(lUser, P("Template"), P("ReportType") + ".template") == null)
                        {
                            return Error("Report template not found: " + P("ReportType") + ":" + P("Template"));
                        }
                        lStudy.Reports[P("Report")] = P("ReportType");
                        return new JObject { { "Report", P("Report") } };
                    case "ReportPrintPDF":
                        return ReportPrintPdf(lStudy, P("Report"), aBaseUrl);
                    case "StudyExportData":
                    case "ExportStudyToTable":
                        var lFields = ResolveFields(P("FieldList") ?? "");
                        if (lFields.Any(aField => !mRecordFields.Contains(aField)))
                        {
                            return Error("Unknown field in field list: " + P("FieldList"));
                        }
                        string lCsv = ToCsv(lFields, SelectRecords(lStudy));
                        if (aFunction == "StudyExportData")
                        {
                            return new JObject { { "QueryOutput", lCsv } };
                        }
                        return ExportToTable(P("Connection"), P("NewTableName"), Flag("OverwriteTable"), lCsv);
                }
                return null;
            }
        }

        /// <summary>
        /// Login (aCreateSession) or CheckLoginNH: checks the credentials, ends the user's open
        /// session when asked, and reports it or opens a new one.
        /// </summary>
        JObject Login(bool aCreateSession, string aGroup, string aLogin, string aPassword, bool aLogoutIfFound)
        {
            var lUser = mUsers.FirstOrDefault(aUser => aUser.Group == aGroup && aUser.Login == aLogin);
            if (lUser == null || !(aPassword == lUser.Password || DecryptedPassword(lUser, aPassword) == lUser.Password))
            {
                return Error("Invalid user group, login or password");
            }
            var lOpen = mSessions.Where(aPair => aPair.Value == lUser).Select(aPair => aPair.Key).ToList();
            if (lOpen.Count > 0 && aLogoutIfFound)
            {
                lOpen.ForEach(aHandle => mSessions.Remove(aHandle));
            }
            if (!aCreateSession)
            {
                return new JObject { { "Found", lOpen.Count > 0 } };
            }
            if (lOpen.Count > 0 && !aLogoutIfFound)
            {
                return Error("User " + aGroup + "/" + aLogin + " is already logged in");
            }
            string lHandle = Guid.NewGuid().ToString("N");
            mSessions[lHandle] = lUser;
            return new JObject { { "Handle", lHandle } };
        }

        /// <summary>
        /// The password of a PdCrypt text (JSON with "Password") encrypted with the user's key; null
        /// when it does not decrypt.
        /// </summary>
        static string DecryptedPassword(User aUser, string aText)
        {
            try
            {
                return string.IsNullOrEmpty(aUser.UserKey) ? null : (string)JObject.Parse(PdCrypt.PdDecryptString(aText, aUser.UserKey))["Password"];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The MAGICAUTO page: names the action, project, study and report when Auth decrypts with
        /// the user's key to the user's password; null (forbidden) otherwise.
        /// </summary>
        public string MagicAuto(Dictionary<string, string> aParams)
        {
            Func<string, string> P = aName => aParams.TryGetValue(aName, out string lValue) ? lValue : "";
            lock (mLock)
            {
                var lUser = mUsers.FirstOrDefault(aUser => aUser.Group == P("UserGroup") && aUser.Login == P("UserLogin"));
                if (lUser == null || DecryptedPassword(lUser, P("Auth")) != lUser.Password)
                {
                    return null;
                }
            }
            return "<html><head><title>Crash Magic</title></head><body><h1>Crash Magic</h1><p>" +
                WebUtility.HtmlEncode("Logged in as " + P("UserGroup") + "/" + P("UserLogin") + ". Action: " + P("Action") + ". Project: " + P("project") + ". Study: " + P("study") + ". Report: " + P("report") + " (" + P("reporttype") + ")") +
                "</p></body></html>";
        }

        /// <summary>
        /// A file under Files/: written output first, then the shipped data.
        /// </summary>
        public string FindFile(string aRelativePath)
        {
            string lRelative = Regex.Replace(aRelativePath, "/+", "/");
            if (lRelative.Contains(".."))
            {
                return null;
            }
            return new[] { mOutDir, mDataDir }.Select(aDir => Path.Combine(aDir, "Files", lRelative)).FirstOrDefault(File.Exists);
        }

        JObject ProjectAdd(User aUser, string aName, bool aUseExisting)
        {
            if (string.IsNullOrEmpty(aName))
            {
                return Error("Project name is empty");
            }
            if (mProjects.Any(aProject => aProject.Owner == aUser && aProject.Name == aName))
            {
                return aUseExisting ? new JObject { { "Project", aName } } : Error("Project already exists: " + aName);
            }
            mProjects.Add(new Project { Owner = aUser, Name = aName });
            return new JObject { { "Project", aName } };
        }

        /// <summary>
        /// A study name in use gives the next free "name (n)", unless UseExisting reuses it.
        /// </summary>
        JObject StudyAdd(User aUser, Func<string, string> P, bool aUseExisting)
        {
            var lProject = mProjects.FirstOrDefault(aProject => aProject.Owner == aUser && aProject.Name == P("Project"));
            if (lProject == null)
            {
                return Error("Project not found: " + P("Project"));
            }
            if (string.IsNullOrEmpty(P("Study")))
            {
                return Error("Study name is empty");
            }
            if (!string.IsNullOrEmpty(P("StudyDef")) && FindAttr(aUser, P("StudyDef"), "studydefinition") == null)
            {
                return Error("Study definition not found: " + P("StudyDef"));
            }
            var lStudy = lProject.Studies.FirstOrDefault(aStudy => aStudy.Name == P("Study"));
            if (lStudy == null || !aUseExisting)
            {
                string lName = P("Study");
                for (int i = 2; lProject.Studies.Any(aStudy => aStudy.Name == lName); i++)
                {
                    lName = P("Study") + " (" + i + ")";
                }
                lStudy = new Study { Name = lName };
                lProject.Studies.Add(lStudy);
            }
            UpdateStudy(lStudy, P);
            return new JObject { { "Study", lStudy.Name } };
        }

        static void UpdateStudy(Study aStudy, Func<string, string> P)
        {
            aStudy.Properties = P("Properties") ?? aStudy.Properties;
            aStudy.StudyDef = P("StudyDef") ?? aStudy.StudyDef;
            aStudy.Filter = P("Filter") ?? aStudy.Filter;
            aStudy.Categories = P("Categories") ?? aStudy.Categories;
        }

        Attr FindAttr(User aUser, string aName, string aObjType)
        {
            return mAttrs.FirstOrDefault(aAttr => (aAttr.Owner == aUser || aAttr.Owner == null) && aAttr.Name == aName && aAttr.ObjType == aObjType);
        }

        /// <summary>
        /// The records of a study: chosen by its definition's StudyType, then by its FirstDate and
        /// LastDate and its filters. Properties are read from any element holding Name and Value.
        /// </summary>
        IEnumerable<Dictionary<string, string>> SelectRecords(Study aStudy)
        {
            var lProps = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!string.IsNullOrEmpty(aStudy.Properties))
            {
                foreach (var lEl in XDocument.Parse(aStudy.Properties).Descendants().Where(aEl => aEl.Element("Name") != null && aEl.Element("Value") != null))
                {
                    lProps[(string)lEl.Element("Name")] = (string)lEl.Element("Value");
                }
            }
            var lDef = mAttrs.FirstOrDefault(aAttr => aAttr.Name == aStudy.StudyDef && aAttr.ObjType == "studydefinition");
            string lType = lDef == null ? "" : (string)XDocument.Parse(lDef.Xml).Descendants("StudyType").FirstOrDefault();
            Func<string, string> Prop = aName => lProps.TryGetValue(aName, out string lValue) ? lValue : "";
            var lRecords = mRecords.Where(aRecord =>
            {
                switch (lType)
                {
                    case "cid":
                    case "cidsecondary":
                        return aStudy.CaseIds.Contains(aRecord["CaseId"]);
                    case "xyrect":
                        return Between(aRecord["X"], Prop("XMin"), Prop("XMax")) && Between(aRecord["Y"], Prop("YMin"), Prop("YMax"));
                    case "intersection":
                        var lStreets = new[] { aRecord["PrimaryStreet"].ToUpperInvariant(), aRecord["CrossStreet"].ToUpperInvariant() };
                        return lStreets.Contains(Prop("PrimaryStreet").ToUpperInvariant()) && lStreets.Contains(Prop("CrossStreet").ToUpperInvariant());
                    case "node":
                        return string.Equals(aRecord["Node"], Prop("Node"), StringComparison.OrdinalIgnoreCase);
                }
                return true;
            });
            if (TryDate(Prop("FirstDate"), out DateTime lFirst))
            {
                lRecords = lRecords.Where(aRecord => TryDate(aRecord["CrashDate"], out DateTime lDate) && lDate >= lFirst);
            }
            if (TryDate(Prop("LastDate"), out DateTime lLast))
            {
                lRecords = lRecords.Where(aRecord => TryDate(aRecord["CrashDate"], out DateTime lDate) && lDate <= lLast);
            }
            foreach (string lFilter in (aStudy.Filter ?? "").Split(',').Where(aName => aName != "" && aName != "Clear"))
            {
                var lFilterXml = mAttrs.FirstOrDefault(aAttr => aAttr.Name == lFilter && aAttr.ObjType == "filter.template");
                if (lFilterXml != null)
                {
                    var lFilterEl = XDocument.Parse(lFilterXml.Xml).Descendants("Filter").First();
                    lRecords = lRecords.Where(aRecord => aRecord.TryGetValue((string)lFilterEl.Element("Field"), out string lValue) && lValue == (string)lFilterEl.Element("Value"));
                }
            }
            return lRecords.ToList();
        }

        static bool Between(string aValue, string aMin, string aMax)
        {
            double.TryParse(aValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double lValue);
            return double.TryParse(aMin, NumberStyles.Float, CultureInfo.InvariantCulture, out double lMin) && double.TryParse(aMax, NumberStyles.Float, CultureInfo.InvariantCulture, out double lMax) && lValue >= lMin && lValue <= lMax;
        }

        static bool TryDate(string aText, out DateTime aDate)
        {
            return DateTime.TryParse(aText, CultureInfo.InvariantCulture, DateTimeStyles.None, out aDate) || DateTime.TryParse(aText, out aDate);
        }

        /// <summary>
        /// A field list is a named list of server.json's FieldLists, or field names separated by
        /// commas.
        /// </summary>
        List<string> ResolveFields(string aFieldList)
        {
            var lNamed = mConfig["FieldLists"][aFieldList];
            return lNamed != null ? lNamed.Select(aField => (string)aField).ToList() : aFieldList.Split(',').Select(aField => aField.Trim()).ToList();
        }

        JObject ExportToTable(string aConnection, string aTable, bool aOverwrite, string aCsv)
        {
            if (!mConfig["Connections"].Any(aName => (string)aName == aConnection))
            {
                return Error("Connection not found: " + aConnection);
            }
            if (string.IsNullOrEmpty(aTable) || aTable.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return Error("Invalid table name: " + aTable);
            }
            string lFile = Path.Combine(mOutDir, "connections", aConnection, aTable + ".csv");
            if (File.Exists(lFile) && !aOverwrite)
            {
                return Error("Table already exists: " + aTable);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(lFile));
            File.WriteAllText(lFile, aCsv);
            return new JObject { { "Table", aTable } };
        }

        /// <summary>
        /// Adds the Crash elements of an import file; a record with a known CaseId replaces it.
        /// </summary>
        JObject ImportXml(string aFileName)
        {
            string lFile = Path.Combine(mDataDir, "import", Path.GetFileName(aFileName ?? ""));
            if (!File.Exists(lFile))
            {
                return Error("Import file not found: " + aFileName);
            }
            var lCrashes = XDocument.Load(lFile).Descendants("Crash").ToList();
            foreach (var lCrash in lCrashes)
            {
                var lRecord = mRecordFields.ToDictionary(aField => aField, aField => (string)lCrash.Element(aField) ?? "");
                mRecords.RemoveAll(aRecord => aRecord["CaseId"] == lRecord["CaseId"]);
                mRecords.Add(lRecord);
            }
            return new JObject { { "Imported", lCrashes.Count } };
        }

        /// <summary>
        /// Updates full name and e-mail of the users whose directory entries match an
        /// "(attribute=value)" query.
        /// </summary>
        JObject LdapUserUpdate(string aQuery)
        {
            var lMatch = Regex.Match(aQuery, @"\((\w+)=([^)]*)\)");
            var lRows = ReadCsv(Path.Combine(mDataDir, "directory.csv"));
            int lColumn = lRows[0].ToList().IndexOf(lMatch.Groups[1].Value);
            int lUpdated = 0;
            foreach (var lRow in lRows.Skip(1).Where(aRow => lMatch.Success && lColumn >= 0 && string.Equals(aRow[lColumn], lMatch.Groups[2].Value, StringComparison.OrdinalIgnoreCase)))
            {
                foreach (var lUser in mUsers.Where(aUser => aUser.Group == lRow[1] && aUser.Login == lRow[2]))
                {
                    lUser.FullName = lRow[3];
                    lUser.Email = lRow[4];
                    lUpdated++;
                }
            }
            if (lUpdated == 0)
            {
                return new JObject { { "Error", true }, { "message", "Unable to find correct LDAP values for account " + lMatch.Groups[2].Value }, { "status", "Error" } };
            }
            return new JObject { { "Updated", lUpdated }, { "status", "OK" } };
        }

        /// <summary>
        /// Writes a one-page PDF listing the study's records under Files/Output/ and answers its
        /// URL.
        /// </summary>
        JObject ReportPrintPdf(Study aStudy, string aReport, string aBaseUrl)
        {
            if (aReport == null || !aStudy.Reports.ContainsKey(aReport))
            {
                return Error("Report not found: " + aReport);
            }
            var lLines = new List<string> { "Study: " + aStudy.Name + "   Report: " + aReport + " (" + aStudy.Reports[aReport] + ")", "" };
            var lRecords = SelectRecords(aStudy).ToList();
            lLines.AddRange(lRecords.Take(45).Select(aRecord => string.Join("  ", mRecordFields.Select(aField => aRecord[aField]))));
            lLines.Add("");
            lLines.Add(lRecords.Count + " crash record(s)");
            string lName = Regex.Replace(aStudy.Name + "-" + aReport, @"[^A-Za-z0-9_-]", "_") + "-" + DateTime.Now.Ticks + ".pdf";
            string lFile = Path.Combine(mOutDir, "Files", "Output", lName);
            Directory.CreateDirectory(Path.GetDirectoryName(lFile));
            WritePdf(lFile, lLines);
            return new JObject { { "OutputFileName", aBaseUrl + "Files/Output/" + lName } };
        }

        static void WritePdf(string aFile, List<string> aLines)
        {
            var lContent = new StringBuilder("BT /F1 9 Tf 40 800 Td 12 TL\n");
            foreach (string lLine in aLines)
            {
                lContent.Append("(" + lLine.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '\n");
            }
            lContent.Append("ET");
            var lObjects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Courier >>",
                "<< /Length " + lContent.Length + " >>\nstream\n" + lContent + "\nendstream"
            };
            var lPdf = new StringBuilder("%PDF-1.4\n");
            var lOffsets = new List<int>();
            for (int i = 0; i < lObjects.Length; i++)
            {
                lOffsets.Add(lPdf.Length);
                lPdf.Append((i + 1) + " 0 obj\n" + lObjects[i] + "\nendobj\n");
            }
            int lXref = lPdf.Length;
            lPdf.Append("xref\n0 " + (lObjects.Length + 1) + "\n0000000000 65535 f \n");
            lOffsets.ForEach(aOffset => lPdf.Append(aOffset.ToString("D10") + " 00000 n \n"));
            lPdf.Append("trailer\n<< /Size " + (lObjects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + lXref + "\n%%EOF\n");
            File.WriteAllBytes(aFile, Encoding.ASCII.GetBytes(lPdf.ToString()));
        }

        static string ToCsv(List<string> aFields, IEnumerable<Dictionary<string, string>> aRecords)
        {
            Func<string, string> Quote = aValue => aValue.IndexOfAny(new[] { ',', '"', '\n' }) >= 0 ? "\"" + aValue.Replace("\"", "\"\"") + "\"" : aValue;
            var lLines = new List<string> { string.Join(",", aFields.Select(Quote)) };
            lLines.AddRange(aRecords.Select(aRecord => string.Join(",", aFields.Select(aField => Quote(aRecord[aField])))));
            return string.Join("\r\n", lLines) + "\r\n";
        }

        static List<string[]> ReadCsv(string aFile)
        {
            var lRows = new List<string[]>();
            using (var lParser = new TextFieldParser(aFile) { HasFieldsEnclosedInQuotes = true })
            {
                lParser.SetDelimiters(",");
                while (!lParser.EndOfData)
                {
                    lRows.Add(lParser.ReadFields());
                }
            }
            return lRows;
        }

        static string SqlObjects(IEnumerable<XElement> aObjects)
        {
            return new XElement("CmSqlObjects", aObjects).ToString(SaveOptions.DisableFormatting);
        }

        static XElement SqlObject(string aName, string aObjType)
        {
            return new XElement("CmSqlObject", new XElement("Name", aName), new XElement("ObjType", aObjType));
        }
    }
}
