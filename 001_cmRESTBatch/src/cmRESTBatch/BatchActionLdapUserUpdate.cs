namespace cmRestBatch
{
    using VelvoMex;
    using VelvoMex.Internet;

    /// <summary>
    /// Asks the server to update users matching a directory query; the query itself is the
    /// description used in logs.
    /// </summary>
    public class BatchActionLdapUserUpdate : BatchAction
    {
        // [0][1]           [2][3]        [4]       [5]      
        // action, userGroup, userLogin, userPassword, encryptionKey, ldapQuery 
        private const int ColLdapQuery = 5;

        public string LdapQuery { get; set; }

        public override string Description
        {
            get => LdapQuery;
        }

        public BatchActionLdapUserUpdate(string[] aInputFields) : base(aInputFields)
        {
            LdapQuery = aInputFields[ColLdapQuery];
        }

        public static string ActionName = "ldapuserupdate";

        public override PdJsonResult Execute(CmRestCmds aRest)
        {
            PdJsonResult vLdapRes = aRest.LdapUserUpdate(LdapQuery);

            // Expect a JSON like: ... or if error:
            // { "mJson" : "{ "Error": true, "message": "Unable to find correct LDAP values for account testUser3", "status": "Error"} }
            if ((vLdapRes.mResultStatus != PdResult.Status.Success) || (vLdapRes.mJson["Error"] != null))
            {
                Log( ": LdapUserUpdate error: ", vLdapRes, System.Diagnostics.EventLogEntryType.Error);
            }

            return vLdapRes;
        }
    }
}
