/*
 * Passes the single column 5 value to the server's XML-to-database import and logs a failed or
 * error-bearing result; the same value labels the row in logs.
 */
namespace cmRestBatch
{
    using VelvoMex;
    using VelvoMex.Internet;

    public class BatchActionXmlToDbImport : BatchAction
    {
        // [0][1]           [2][3]        [4]       [5]      
        // action, userGroup, userLogin, userPassword, encryptionKey, xmlToDb 
        private const int ColXmlToDb = 5;

        public string XmlToDb { get; set; }
            
        public override string Description
        {
            get => XmlToDb;
        }

        public BatchActionXmlToDbImport(string[] aInputFields) : base(aInputFields)
        {
            XmlToDb = aInputFields[ColXmlToDb];
        }

        public static string ActionName = "xmltodbimport";

        public override PdJsonResult Execute(CmRestCmds aRest)
        {
            PdJsonResult vImportRes = aRest.ImportXmlToDb(XmlToDb);

            // A failure is logged but returned like a success; Main doesn't inspect it.
            if ((vImportRes.mResultStatus != PdResult.Status.Success) || (vImportRes.mJson["Error"] != null))
            {
                Log( ": ImportXmlToDb error: ", vImportRes, System.Diagnostics.EventLogEntryType.Error);
            }

            return vImportRes;
        }
    }
}
