/*
 * Reads a CSV of batch rows and runs each one against the REST URL given as the first argument.
 * Each row's lowercased first column picks a BatchAction subclass. A fresh client is then made
 * with that row's credentials, logged in, given the returned handle, used for Execute and logged
 * out. Rows are handled one after another, and a summary of the rows that had a known action is
 * logged at the end.
 */
namespace cmRESTBatch
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using Microsoft.VisualBasic.FileIO;
    using Newtonsoft.Json.Linq;
    using VelvoMex;
    using VelvoMex.Internet;
    using cmRestBatch;
    using cmRestBatch.cmRestBatch;

    class Program
    {
        static int Main(string[] aArgs)
        {
            // Make sure we got an URL and a .csv filename in args.
            if ((aArgs.Length != 2) || !File.Exists(aArgs[1]))
            {
                Console.WriteLine("cmRESTBatch (c) 2024 SampleVendor | www.samplevendor.example");
                Console.WriteLine("App does not contain help screen. Contact SampleVendor for documentation");
                Console.WriteLine("Errors are written to EventLog/SampleVendor");
                BatchAction.Log("Enter REST URL as first argument and full CSV filename as second argument.", EventLogEntryType.Error);
                return 1;
            }

            // Read the CSV...
            List<string[]> vInputLines = new List<string[]>();
            using (TextFieldParser parser = new TextFieldParser(aArgs[1]))
            {
                // Required to strip quotes.
                parser.HasFieldsEnclosedInQuotes = true;
                // Lines starting with -- are skipped as comments, and quoted fields may contain
                // commas.
                parser.CommentTokens = new string[] { "--" };
                parser.SetDelimiters(new string[] { "," });
                while (!parser.EndOfData)
                {
                    string[] vFields = parser.ReadFields();
                    vInputLines.Add(vFields);
                }
            }

            // Read line by line. This way we can make one action not falling through the entire file.:
            List<string> vLaunchResult = new List<string>();
            foreach (string[] vInputFields in vInputLines)
            {
                // Lowercasing makes action names case-insensitive, so XmlToDbImport matches
                // xmltodbimport.
                string vAction = vInputFields[BatchAction.ColAction].ToLower();
                // Unknown actions are reported on the console only and don't appear in the final
                // summary.
                BatchAction vBatchAction = CreateBatchAction(vAction, vInputFields);
                if (vBatchAction == null) 
                {
                    System.Console.WriteLine("Invalid batch action: " + vAction);
                    continue;
                }

                // Create the client new for each row:
                CmRestCmds vRest = new CmRestCmds(aArgs[0], vBatchAction.UserGroup, vBatchAction.UserLogin, vBatchAction.UserPassword, vBatchAction.EncryptionKey, "", new Version());

                // Each row logs in on its own client with its own group, login, password and key,
                // so one row's session never carries over to the next.
                PdJsonResult jres = vRest.Login();

                // Check for reported errors in JSON. Log and continue.
                if (jres == null)
                {
                    BatchAction.Log($"{vBatchAction.UserGroup}/{vBatchAction.Description}: ERROR: Login() returned null", EventLogEntryType.Error);
                }
                else if ((jres.mResultStatus == VelvoMex.Internet.PdResult.Status.Success) && (jres.mJson["Error"] == null))
                {
                    try
                    {
                        // A login that succeeds without a Handle entry is logged and the action is
                        // skipped, though Logout still runs.
                        if (jres.mJson["Handle"] != null)
                        {
                            string vHandle = jres.mJson["Handle"].ToString();
                            vRest.mHandle = vHandle;
                            vBatchAction.Execute(vRest);
                        }
                        else
                        {
                            vBatchAction.Log(vBatchAction.UserGroup + "/" + vBatchAction.Description + " ERROR: No handle returned on login. ", jres);
                        }
                    }
                    finally
                    {
                        // Runs even if Execute throws; the exception then still leaves Main and
                        // ends the batch.
                        vRest.Logout();
                    }
                }
                else
                {
                    // Covers both a non-Success status and an Error entry in the login JSON;
                    // Logout isn't called in this case.
                    vBatchAction.Log(vBatchAction.UserGroup + "/" + vBatchAction.Description + ": ERROR: General login error. ", jres);
                }

                // We don't want to log passwords in the event log.
                vLaunchResult.Add(vBatchAction.UserGroup + "/" + vBatchAction.Description);
            }

            // Rows whose login failed are listed too, since every row with a known action is
            // added.
            BatchAction.Log("The following actions were launched against " + aArgs[0] + ": " + Environment.NewLine + string.Join(Environment.NewLine, vLaunchResult), EventLogEntryType.Information);

            return 0;
        }

        private static BatchAction CreateBatchAction(string aAction, string[] aInputFields)
        {
            // aAction arrives lowercased and these comparisons are ordinal, so each lowercase
            // ActionName matches exactly; null tells Main to skip the row.
            if (aAction.Equals(BatchActionXmlToDbImport.ActionName))
            {
                return new BatchActionXmlToDbImport(aInputFields);
            }
            else if (aAction.Equals(BatchActionExportStudy.ActionName))
            {
                return new BatchActionExportStudy(aInputFields);
            }
            else if (aAction.Equals(BatchActionExportStudyToTable.ActionName, StringComparison.OrdinalIgnoreCase))
            {
                return new BatchActionExportStudyToTable(aInputFields);
            }
            else if (aAction.Equals(BatchActionLdapUserUpdate.ActionName))
            {
                return new BatchActionLdapUserUpdate(aInputFields);
            }
            else if (aAction.Equals(BatchActionVersion.ActionName))
            {
                return new BatchActionVersion(aInputFields);
            }
            return null;
        }
    }
}
