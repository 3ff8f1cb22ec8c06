/*
 * Runs one server-side export of a study into a database table. Project, study, field list,
 * connection, table name and an overwrite flag come from columns 5 to 10, and a failure is logged.
 */
namespace cmRestBatch
{
    using VelvoMex;
    using VelvoMex.Internet;

    public class BatchActionExportStudyToTable : BatchAction
    {
        // [0][1]           [2][3]        [4]   [5]      [6]       [7]        [8]       [9]          [10]
        // action, userGroup, userLogin, userPassword, encryptionKey, project, study, fieldList, connection, writeTable, overwriteTable 
        private const int ColProject = 5;
        private const int ColStudy = 6;
        private const int ColFieldList = 7;
        private const int ColConnection = 8;
        private const int ColWriteTable = 9;
        private const int ColOverwriteTable = 10;

        public string Project { get; set; }

        public string Study { get; set; }

        public string FieldList { get; set; }
            
        public string Connection { get; set; }

        public string WriteTable { get; set; }

        public bool OverwriteTable { get; set; }

        public override string Description
        {
            // The target table name labels this row in log lines and in the final summary.
            get => WriteTable;
        }

        public BatchActionExportStudyToTable(string[] aInputFields) : base(aInputFields)
        {
            Project = aInputFields[ColProject];
            Study = aInputFields[ColStudy];
            FieldList = aInputFields[ColFieldList];
            Connection = aInputFields[ColConnection];
            WriteTable = aInputFields[ColWriteTable];
            // bool.Parse accepts only true or false, in any letter case. Anything else throws
            // FormatException while the row is built, outside Main's try block, so the whole run
            // stops.
            OverwriteTable = bool.Parse(aInputFields[ColOverwriteTable]);
        }

        /// <summary>
        /// Mixed case is why CreateBatchAction compares this name ignoring case; the other names
        /// are compared ordinally with the lowercased action.
        /// </summary>
        public static string ActionName = "ExportStudyToTable";

        public override PdJsonResult Execute(CmRestCmds aRest)
        {
            PdJsonResult vExportRes = aRest.ExportStudyToTable(Project, Study, FieldList, Connection, WriteTable, OverwriteTable);

            if ((vExportRes.mResultStatus != PdResult.Status.Success) || (vExportRes.mJson["Error"] != null))
            {
                Log( ": ExportStudyToTable error: ", vExportRes, System.Diagnostics.EventLogEntryType.Error);
            }

            return vExportRes;
        }
    }
}
