/*
 * Runs a batch of REST jobs listed in a CSV file, one row per job. Every row is parsed first.
 * Then, for each row in order, a BatchAction subclass is chosen from its action column, and the
 * service is logged into with that row's own group, login, password and key. The returned session
 * handle is set on the client, the action is executed and the client logs out. Login problems are
 * only logged, so the exit code is 1 solely for bad arguments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace cmRestBatch
{
    internal class Program
    {
        static int Main(string[] aArgs)
        {
            // aArgs[0] = REST URL, [1] = CSV File

            if ((aArgs.Length != 2) || (File.Exists(aArgs[1]) == false))
            {
                Console.WriteLine("cmRESTBatch (c) 2024 SampleVendor | www.samplevendor.example");
                Console.WriteLine("App does not contain help screen. Contact SampleVendor for documentation");
                Console.WriteLine("Errors are written to EventLog/SampleVendor");
                BatchAction.Log("Enter REST URL as first argument and full CSV filename as second argument.", EventLogEntryType.Error);
                return 1;
            }

            var lJobs = new List<string[]>();

            // All rows are read before any job runs, so a malformed file stops the run before any
            // login.
            using (var lParser = new Microsoft.VisualBasic.FileIO.TextFieldParser(aArgs[1]))
            {
                lParser.HasFieldsEnclosedInQuotes = true;
                // Lines starting with "--" are skipped, and quoted fields may hold commas.
                lParser.CommentTokens = new string[] { "--" };
                lParser.SetDelimiters(",");

                while (lParser.EndOfData == false)
                {
                    var lData = lParser.ReadFields();
                    if (lData != null)
                    {
                        lJobs.Add(lData);
                    }
                }
            }

            var lNames = new List<string>();

            foreach (var lJob in lJobs)
            {
                // An unknown action throws out of Main, so the remaining rows and the summary log
                // are skipped.
                var lJobObj = CreateBatchAction(lJob[BatchAction.ColAction].ToLower(), lJob);

                var lCrm = new VelvoMex.CmRestCmds(aArgs[0], lJobObj.UserGroup, lJobObj.UserLogin, lJobObj.UserPassword, lJobObj.EncryptionKey, "", new Version());
                var lLogin = lCrm.Login("", true, false);

                // Each failure branch only logs, and the loop goes on to the next row.
                if (lLogin == null)
                {
                    BatchAction.Log($"{lJobObj.UserGroup}/{lJobObj.Description}: ERROR: Login() returned null", EventLogEntryType.Error);
                }
                else if (lLogin.mResultStatus != VelvoMex.Internet.PdResult.Status.Success || lLogin.mJson["Error"] != null)
                {
                    lJobObj.Log($"{lJobObj.UserGroup}/{lJobObj.Description}: ERROR: General login error. ", lLogin, EventLogEntryType.Error);
                }
                else
                {
                    try
                    {
                        if (lLogin.mJson["Handle"] == null)
                        {
                            lJobObj.Log($"{lJobObj.UserGroup}/{lJobObj.Description} ERROR: No handle returned on login. ", lLogin, EventLogEntryType.Error);
                        }
                        else
                        {
                            var lHandle = lLogin.mJson["Handle"].ToString();
                            // The handle has to be on the client before Execute, which receives
                            // lCrm.
                            lCrm.mHandle = lHandle;

                            lJobObj.Execute(lCrm);
                        }
                    }
                    finally
                    {
                        // Logout runs even if Execute throws, though the exception still leaves
                        // Main.
                        lCrm.Logout();
                    }
                }

                // The name is added whatever the outcome, so the summary lists started jobs, not
                // successful ones.
                lNames.Add(lJobObj.UserGroup + "/" + lJobObj.Description);
            }

            BatchAction.Log($"Batch actions to {aArgs[0]} were started for the following agencies: {Environment.NewLine}{string.Join(Environment.NewLine, lNames)}", EventLogEntryType.Information);
            
            return 0;
        }

        private static BatchAction CreateBatchAction(string aAction, string[] aInputFields)
        {
            // Equals here is case-sensitive and the input was lowercased, so an ActionName
            // containing uppercase letters can never match.
            if (aAction.Equals(BatchActionXmlToDbImport.ActionName))
            {
                return new BatchActionXmlToDbImport(aInputFields);
            }

            if (aAction.Equals(BatchActionExportStudyToTable.ActionName))
            {
                return new BatchActionExportStudyToTable(aInputFields);
            }

            if (aAction.Equals(BatchActionLdapUserUpdate.ActionName))
            {
                return new BatchActionLdapUserUpdate(aInputFields);
            }

            throw new NotImplementedException($"Action '{aAction}' not supported");
        }
    }
}
