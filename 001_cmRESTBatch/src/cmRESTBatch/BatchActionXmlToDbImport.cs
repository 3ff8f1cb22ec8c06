namespace cmRestBatch
{
    using VelvoMex;
    using VelvoMex.Internet;

    /// <summary>
    /// Asks the server to import XML into the database, using the sixth column as the import
    /// argument and description.
    /// </summary>
    public class BatchActionXmlToDbImport : BatchAction
    {
        // [0][1]           [2][3]        [4]       [5]      
        // action, userGroup, userLogin, userPassword, encryptionKey, xmlToDb 
        private const int ColXmLtoDb = 5;

        public string XmlToDb { get; set; }
            
        public override string Description
        {
            get => XmlToDb;
        }

        public BatchActionXmlToDbImport(string[] aInputFields) : base(aInputFields)
        {
            XmlToDb = aInputFields[ColXmLtoDb];
        }

        public static string ActionName = "xmltodbimport";

        public override PdJsonResult Execute(CmRestCmds aRest)
        {
            PdJsonResult ldapRes = aRest.ImportXmlToDb(XmlToDb);

            // Failures are only logged; the result goes back to Main, which does not check it.
            if ((ldapRes.mResultStatus != PdResult.Status.Success) || (ldapRes.mJson["Error"] != null))
            {
                Log( ": ImportXmlToDb error: ", ldapRes, System.Diagnostics.EventLogEntryType.Error);
            }

            return ldapRes;
        }
    }
}
