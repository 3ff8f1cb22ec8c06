/*
 * Runs the batch program's entry point in-process against the shared REST server fixture, one CSV
 * job file at a time, with console output captured. xUnit builds a new instance per test, so each
 * test gets its own temporary directory for jobs and output files. Each test checks the exit code,
 * the console log, the files written, or server state read back through a demo client that is
 * always logged out in a finally block.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using cmRestBatch;
using Xunit;

namespace MapMagic.Tests
{
    [Collection("RestServer")]
    public class BatchTests
    {
        readonly RestServerFixture mServer;
        /// <summary>
        /// A fresh GUID per instance keeps one test's jobs.csv and output files from meeting
        /// another's.
        /// </summary>
        readonly string mDir = Path.Combine(Path.GetTempPath(), "BatchTests-" + Guid.NewGuid().ToString("N"));

        public BatchTests(RestServerFixture aServer)
        {
            mServer = aServer;
            Directory.CreateDirectory(mDir);
        }

        /// <summary>
        /// The arguments are wrapped in a one-element object array because Invoke takes the entry
        /// point's parameter list and Main takes a single string[]; the int cast expects Main to
        /// return an exit code.
        /// </summary>
        static int RunMain(params string[] aArgs)
        {
            return (int)typeof(BatchAction).Assembly.EntryPoint.Invoke(null, new object[] { aArgs });
        }

        /// <summary>
        /// Runs cmRESTBatch on the given CSV rows against the server; returns the exit code and
        /// what it wrote to the console.
        /// </summary>
        (int, string) RunBatch(params string[] aRows)
        {
            // Every call rewrites the same jobs.csv, so a test that runs two batches only sees the
            // second set of rows.
            string lCsv = Path.Combine(mDir, "jobs.csv");
            File.WriteAllLines(lCsv, aRows);
            var lOut = new StringWriter();
            var lOld = Console.Out;
            Console.SetOut(lOut);
            try
            {
                // RunMain runs to completion before lOut.ToString() is read, so the returned text
                // holds everything the batch printed.
                return (RunMain(mServer.RestUrl, lCsv), lOut.ToString());
            }
            finally
            {
                // Restoring the old writer in finally keeps later tests from writing into this
                // discarded StringWriter when the batch throws.
                Console.SetOut(lOld);
            }
        }

        [Fact]
        public void MainReturnsOneOnBadArguments()
        {
            // Both a call with no arguments and a CSV path that does not exist must give exit code
            // 1.
            Assert.Equal(1, RunMain());
            Assert.Equal(1, RunMain(mServer.RestUrl, Path.Combine(mDir, "missing.csv")));
        }

        [Fact]
        public void VersionWritesIndentedJsonFile()
        {
            string lFile = Path.Combine(mDir, "version.json");
            var (lCode, _) = RunBatch("version,DEMO,batch,batch-pass,," + lFile);
            Assert.Equal(0, lCode);
            // Carriage returns are stripped so the two-space indented JSON compares the same
            // whatever line ending the writer used.
            Assert.Equal("{\n  \"Version\": \"4.2.0.0\"\n}", File.ReadAllText(lFile).Replace("\r", ""));
        }

        [Fact]
        public void UnknownActionAndFailedLoginAreSkippedAndTheRunGoesOn()
        {
            string lFile = Path.Combine(mDir, "version.json");
            // The rows cover a comment row, an unknown action, a wrong password and a fully quoted
            // row; the run must log the first failures, keep going and still exit with 0.
            var (lCode, lOutput) = RunBatch(
                "-- comment row",
                "purgeall,DEMO,batch,batch-pass,",
                "version,DEMO,batch,wrong-password,,never.json",
                "\"version\",DEMO,batch,batch-pass,,\"" + lFile + "\"");
            Assert.Equal(0, lCode);
            Assert.Contains("Invalid batch action: purgeall", lOutput);
            Assert.Contains("General login error", lOutput);
            Assert.True(File.Exists(lFile));
            // The output must hold two DEMO/version lines back to back.
            Assert.Contains("DEMO/version" + Environment.NewLine + "DEMO/version", lOutput);
        }

        [Fact]
        public void ExportStudyWritesDayOffsetDatesThenExportsTheStudy()
        {
            string lFile = Path.Combine(mDir, "downtown.csv");
            // The field list is quoted because it contains a comma; -1000 and -1 are the day
            // offsets the study dates are checked against below.
            var (lCode, _) = RunBatch("exportstudy,DEMO,demo,demo-pass,demo-key,Main,Downtown,-1000,-1,\"CaseId,Severity\"," + lFile);
            Assert.Equal(0, lCode);
            var lRows = File.ReadAllLines(lFile);
            Assert.Equal("CaseId,Severity", lRows[0]);
            Assert.Contains("1004,Fatal", lRows);
            Assert.DoesNotContain(lRows, aRow => aRow.StartsWith("1005,"));

            var lRest = mServer.DemoClient();
            try
            {
                // The Properties value is an XML string, parsed into a name-to-value map;
                // ToDictionary throws if a name appears twice.
                var lProps = XDocument.Parse(lRest.StudyGet("Main", "Downtown").mJson["Properties"].ToString()).Descendants("Property").ToDictionary(aEl => (string)aEl.Element("Name"), aEl => (string)aEl.Element("Value"));
                // Example: run on 03/10, LastDate must be 03/09 and FirstDate the date 1000 days
                // before 03/09, both as MM/dd/yyyy.
                DateTime lLast = DateTime.Now.AddDays(-1);
                Assert.Equal(lLast.ToString("MM/dd/yyyy"), lProps["LastDate"]);
                Assert.Equal(lLast.Date.AddDays(-1000).ToString("MM/dd/yyyy"), lProps["FirstDate"]);
                Assert.Equal("3140000", lProps["XMin"]);
            }
            finally
            {
                lRest.Logout();
            }
        }

        [Fact]
        public void ExportStudyLogsAFailedUpdateOrExportAndWritesNoFile()
        {
            string lFile = Path.Combine(mDir, "failed.csv");
            // Both rows write to the same file: the first fails at the study update (unknown
            // study), the second at the export (unknown field), and neither may create the file.
            var (lCode, lOutput) = RunBatch(
                "exportstudy,DEMO,demo,demo-pass,demo-key,Main,Nowhere,-1000,-1,CaseId," + lFile,
                "exportstudy,DEMO,demo,demo-pass,demo-key,Main,Downtown,-1000,-1,CaseNo," + lFile);
            Assert.Equal(0, lCode);
            Assert.Contains("StudyUpdate error", lOutput);
            Assert.Contains("Study not found: Main/Nowhere", lOutput);
            Assert.Contains("StudyExportData error", lOutput);
            Assert.Contains("Unknown field in field list: CaseNo", lOutput);
            Assert.False(File.Exists(lFile));
        }

        [Fact]
        public void StudyAddAndUpdateSendFiltersWithReservedCharactersWhole()
        {
            var lRest = mServer.DemoClient();
            try
            {
                // Filters holding an ampersand are read back after add and after update to show
                // the whole text arrived, not only the part before the &.
                string lStudy = lRest.StudyAdd("Main", "Filtered", "generalstudy", "", "Case ids", "Wet & icy", "", false).mJson["Study"].ToString();
                Assert.Equal("Wet & icy", lRest.StudyGet("Main", lStudy).mJson["Filter"].ToString());
                // A null Error field in the reply is taken as a successful update.
                Assert.Null(lRest.StudyUpdate("Main", lStudy, "", "", "Night & wet", "").mJson["Error"]);
                Assert.Equal("Night & wet", lRest.StudyGet("Main", lStudy).mJson["Filter"].ToString());
            }
            finally
            {
                lRest.Logout();
            }
        }

        [Fact]
        public void ExportStudyToTableHonoursTheOverwriteFlag()
        {
            string lTable = Path.Combine(mServer.OutDir, "connections", "Reporting", "T1.csv");
            // The mixed-case action and the false/TRUE flags show that the action name and flag
            // are matched without regard to case.
            string lRow = "exporTStudyToTable,DEMO,demo,demo-pass,demo-key,Main,Downtown,Basic,Reporting,T1,";
            // Run one creates T1, run two meets the existing table with overwrite off, run three
            // names a connection that does not exist.
            var (lCode, lOutput) = RunBatch(lRow + "false", lRow + "false", lRow.Replace("Reporting", "Nowhere") + "TRUE");
            Assert.Equal(0, lCode);
            Assert.StartsWith("CaseId,CrashDate,Severity,PrimaryStreet,CrossStreet", File.ReadAllText(lTable));
            Assert.Contains("Table already exists: T1", lOutput);
            Assert.Contains("Connection not found: Nowhere", lOutput);
            // The table is replaced with dummy text so that only an overwrite can bring the CaseId
            // header back.
            File.WriteAllText(lTable, "old");
            (lCode, lOutput) = RunBatch(lRow + "TRUE");
            Assert.DoesNotContain("error", lOutput);
            Assert.StartsWith("CaseId,", File.ReadAllText(lTable));
        }

        [Fact]
        public void XmlToDbImportAddsTheRecords()
        {
            // The import file names are relative; the second one does not exist and must be logged
            // without stopping the run.
            var (lCode, lOutput) = RunBatch("xmltodbimport,DEMO,batch,batch-pass,,crashes-2025.xml", "xmltodbimport,DEMO,batch,batch-pass,,none.xml");
            Assert.Equal(0, lCode);
            Assert.Contains("Import file not found: none.xml", lOutput);
            var lRest = mServer.DemoClient();
            try
            {
                string lStudy = lRest.StudyAdd("Main", "Imported", "generalstudy", "", "Case ids", "", "", false).mJson["Study"].ToString();
                lRest.AssociateCidList("Main", lStudy, "2001,2002,9999");
                // Of the three associated ids only 2001 and 2002 come back, and the export text
                // uses CRLF line endings.
                Assert.Equal("CaseId\r\n2001\r\n2002\r\n", lRest.StudyExportData("Main", lStudy, "CaseId").mJson["QueryOutput"].ToString());
            }
            finally
            {
                lRest.Logout();
            }
        }

        [Fact]
        public void LdapUserUpdateLogsTheServerErrorWhenNothingMatches()
        {
            // With testUser3 logged in, a filter for testUser4 must log no error, while a filter
            // for testUser3 must log the server's LDAP error message.
            var (lCode, lOutput) = RunBatch("ldapuserupdate,CITY,testUser3,city-pass,,(sAMAccountName=testUser4)");
            Assert.Equal(0, lCode);
            Assert.DoesNotContain("LdapUserUpdate error", lOutput);
            (lCode, lOutput) = RunBatch("ldapuserupdate,CITY,testUser3,city-pass,,(sAMAccountName=testUser3)");
            Assert.Equal(0, lCode);
            Assert.Contains("LdapUserUpdate error", lOutput);
            Assert.Contains("Message: Unable to find correct LDAP values for account testUser3", lOutput);
        }
    }
}
