/*
 * Console example: takes the server's base URL from the first argument or a local default,
 * downloads an image and reads a CSV file through PdRestUtils, and prints each status with the
 * image size, the rows or the error JSON.
 */
using System;
using VelvoMex.Internet;

namespace InternetExample
{
    /// <summary>
    /// Downloads a PNG and reads a CSV file from a running server with PdRestUtils.
    /// </summary>
    class Program
    {
        static void Main(string[] aArgs)
        {
            string lBaseUrl = aArgs.Length > 0 ? aArgs[0] : "http://127.0.0.1:8080/hosted/cmo.dll/";
            var lRest = new PdRestUtils();

            PdImageResult lImage = lRest.DownloadImage(lBaseUrl + "Files/RT/$Group$/PD/PdLogo.png");
            Console.WriteLine("Image: " + lImage.mResultStatus + (lImage.mImage != null ? " " + lImage.mImage.Width + "x" + lImage.mImage.Height : " " + lImage.mErrorJson));

            PdCsvResult lCsv = lRest.ReadCsv(lBaseUrl + "Files/Data/severity.csv");
            Console.WriteLine("CSV: " + lCsv.mResultStatus + (lCsv.mCsvList != null ? "" : " " + lCsv.mErrorJson));
            // A null row list is read as empty, so a failed read prints no rows.
            foreach (string[] lRow in lCsv.mCsvList ?? new System.Collections.Generic.List<string[]>())
            {
                Console.WriteLine("  " + string.Join(" | ", lRow));
            }
        }
    }
}
