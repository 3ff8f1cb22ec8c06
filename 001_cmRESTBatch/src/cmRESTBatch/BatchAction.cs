/*
 * Holds the fields and logging that every batch row type shares. A subclass is built from one
 * parsed CSV row, and this constructor reads the row's first five columns: action, group, login,
 * password and key. Execute then runs the subclass's REST call on a client the caller has already
 * logged in. Failures go to the event log and the console, with the result's status, message and
 * Error entries attached.
 */
namespace cmRestBatch
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using VelvoMex;
    using VelvoMex.Internet;

    public abstract class BatchAction
    {

        // [0][1]           [2][3]        [4]
        // action, userGroup, userLogin, userPassword, encryptionKey
        public static int ColAction = 0;
        private const int ColUserGroup = 1;
        private const int ColUserLogin = 2;
        private const int ColUserPassword = 3;
        private const int ColEncryptionKey = 4;
        /// <summary>
        /// Index of the last shared column; each subclass reads its own columns from index 5 on.
        /// </summary>
        protected const int ColLastStd = 4;

        public abstract string Description { get; }

        /// <summary>
        /// Program calls this only after login has stored a handle on the client, and it ignores
        /// what Execute returns.
        /// </summary>
        public abstract PdJsonResult Execute(CmRestCmds aRest);

        public string Action { get; set; }
        
        public string UserGroup { get; set; }
        
        public string UserLogin { get; set; }
        
        public string UserPassword { get; set; }
        
        public string EncryptionKey { get; set; }
        
        /// <summary>
        /// A row with fewer than five fields throws IndexOutOfRangeException here, before any login
        /// is attempted.
        /// </summary>
        protected BatchAction(string[] aInputFields)
        {
            Action = aInputFields[ColAction];
            UserGroup = aInputFields[ColUserGroup];
            UserLogin = aInputFields[ColUserLogin];
            UserPassword = aInputFields[ColUserPassword];
            EncryptionKey = aInputFields[ColEncryptionKey];
        }

        /// <summary>
        /// Writes to the VelvoMex event log and the console; creating the source needs rights the
        /// process may lack.
        /// </summary>
        public static void Log(string aMessage, EventLogEntryType aEntryType)
        {
            using (EventLog vLog = new EventLog { Log = "VelvoMex", Source = "VelvoMex" })
            {
                // Event id 102 and category 1 are the same for every entry written here.
                vLog.WriteEntry("cmRESTBatch: " + Environment.NewLine + aMessage, aEntryType, 102, 1);
                Console.WriteLine("cmRESTBatch: " + Environment.NewLine + aMessage);
            }
        }

        public void Log(string aMessage, PdJsonResult aResult, EventLogEntryType aEntryType = EventLogEntryType.Error)
        {
            List<string> vMessageList = new List<string>();

            // Each of the three keys is added only when present, so a result with none of them
            // logs just the prefix and the message.
            if (aResult.mJson["status"] != null) vMessageList.Add("Status: " + aResult.mJson["status"]?.ToString());
            if (aResult.mJson["message"] != null) vMessageList.Add("Message: " + aResult.mJson["message"]?.ToString());
            if (aResult.mJson["Error"] != null) vMessageList.Add("Error: " + aResult.mJson["Error"]?.ToString());
            

            Log( UserGroup + " " + Description + ": " + aMessage + Environment.NewLine + " " + string.Join(",", vMessageList), aEntryType);
            Console.WriteLine(UserGroup + " " + Description + ": " + aMessage + Environment.NewLine + " " + string.Join(",", vMessageList));
        }
    }
}
