/*
 * Runs PdRestUtils against the local REST server that RestServerFixture starts on a free loopback
 * port and shares across the RestServer collection. One test downloads an image and a CSV and
 * checks that the image is still usable after the call returns, that a missing file gives
 * Notfound, and what the CSV holds. The other posts form data repeatedly and checks that the
 * caller's dictionary keeps only its own key.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using VelvoMex.Internet;
using Xunit;

namespace MapMagic.Tests
{
    [Collection("RestServer")]
    public class InternetTests
    {
        readonly RestServerFixture mServer;

        public InternetTests(RestServerFixture aServer)
        {
            mServer = aServer;
        }

        [Fact]
        public void DownloadedImageAndCsvAreUsableAfterTheResponse()
        {
            var lRest = new PdRestUtils();
            var lImage = lRest.DownloadImage(mServer.BaseUrl + "Files/RT/$Group$/PD/PdLogo.png");
            Assert.Equal(PdResult.Status.Success, lImage.mResultStatus);
            // Encoding the image after DownloadImage has returned is the check; the only thing it
            // asserts is that this does not throw.
            lImage.mImage.Save(new MemoryStream(), ImageFormat.Png);
            Assert.Equal(PdResult.Status.Notfound, lRest.DownloadImage(mServer.BaseUrl + "Files/none.png").mResultStatus);
            var lCsv = lRest.ReadCsv(mServer.BaseUrl + "Files/Data/severity.csv");
            Assert.Equal(new[] { "Code", "Severity", "Description" }, lCsv.mCsvList[0]);
            // The count of 4 includes the header row at index 0, so three data rows follow it.
            Assert.Equal(4, lCsv.mCsvList.Count);
        }

        [Fact]
        public void PostingTheSameFormDataTwiceLeavesTheCallersDictionaryAsItWas()
        {
            var lRest = new PdRestUtils();
            var lData = new Dictionary<string, string> { { "clientVersion", "1.0" } };
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal("4.2.0.0", lRest.PostServerJson(mServer.RestUrl + "VersionNH", lData, "rf", "JSON").mJson["Version"].ToString());
                Assert.Equal("4.2.0.0", lRest.PostServerJson(mServer.RestUrl + "VersionNH", lData).mJson["Version"].ToString());
            }
            // If either call form added keys to lData, this comparison would fail.
            Assert.Equal(new[] { "clientVersion" }, lData.Keys);
        }
    }
}
