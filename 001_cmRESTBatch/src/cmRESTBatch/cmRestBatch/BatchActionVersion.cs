/*
 * Fetches the server version with VersionNh and logs a failed or error-bearing result. When column
 * 5 holds a file name, it writes the whole result JSON to that file, indented.
 */
namespace cmRestBatch.cmRestBatch
{
    using System.IO;
    using VelvoMex;
    using VelvoMex.Internet;

    public class BatchActionVersion : BatchAction
    {
        // [0][1]           [2][3]        [4]       [5]      
        // action, userGroup, userLogin, userPassword, encryptionKey, fileName
        private const int ColFileName = 5;

        public static string ActionName = "version";

        public string FileName { get; set; }

        public override string Description
        {
            get => ActionName;
        }

        public BatchActionVersion(string[] aInputFields) : base(aInputFields)
        {
            // Column 5 must exist even when it is left empty.
            FileName = aInputFields[ColFileName];
        }

        public override PdJsonResult Execute(CmRestCmds aRest)
        {
            PdJsonResult vVersionRes = aRest.VersionNh();

            if ((vVersionRes.mResultStatus != PdResult.Status.Success) || (vVersionRes.mJson["Error"] != null))
            {
                Log( ": BatchActionVersion error: ", vVersionRes, System.Diagnostics.EventLogEntryType.Error);
            }

            // The file is written even after a logged failure, so it may hold the error response;
            // an empty column skips writing.
            if (!string.IsNullOrEmpty(FileName)) File.WriteAllText(FileName, vVersionRes.mJson.ToString(Newtonsoft.Json.Formatting.Indented));
            return vVersionRes;
        }
    }
}
