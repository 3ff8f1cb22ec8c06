// Stand-in for the crash-data REST server (cmo.dll) that cmRESTBatch and the Map Magic dialogs
// call: REST functions under <base>/REST/4.0/, static files under <base>/Files/ and the
// <base>/MAGICAUTO auto-login page. Written from the callers in this code base; it keeps its state
// in memory, seeded from a data folder, and listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace RestServer
{
    class Program
    {
        const string RestTag = "/REST/4.0/";

        static int Main(string[] aArgs)
        {
            var lOptions = new Dictionary<string, string> { { "--port", "8080" }, { "--data", "data" }, { "--out", Path.Combine(Path.GetTempPath(), "RestServer") } };
            for (int i = 0; i + 1 < aArgs.Length; i += 2)
            {
                lOptions[aArgs[i]] = aArgs[i + 1];
            }
            var lServer = new CmoServer(lOptions["--data"], lOptions["--out"]);
            var lListener = new HttpListener();
            lListener.Prefixes.Add("http://127.0.0.1:" + lOptions["--port"] + "/");
            lListener.Start();
            Console.WriteLine("REST server stand-in listening on http://127.0.0.1:" + lOptions["--port"] + "/ (data: " + lOptions["--data"] + ", output: " + lOptions["--out"] + ")");
            while (true)
            {
                var lContext = lListener.GetContext();
                ThreadPool.QueueUserWorkItem(aState => Serve(lServer, lContext));
            }
        }

        static void Serve(CmoServer aServer, HttpListenerContext aContext)
        {
            var lRequest = aContext.Request;
            var lResponse = aContext.Response;
            try
            {
                string[] lRaw = lRequest.RawUrl.Split(new[] { '?' }, 2);
                string lPath = Uri.UnescapeDataString(lRaw[0]);
                var lParams = ParseQuery(lRaw.Length > 1 ? lRaw[1] : "", false);
                if (lRequest.HttpMethod == "POST")
                {
                    using (var lReader = new StreamReader(lRequest.InputStream, Encoding.UTF8))
                    {
                        foreach (var lPair in ParseQuery(lReader.ReadToEnd(), true))
                        {
                            lParams[lPair.Key] = lPair.Value;
                        }
                    }
                }
                int lRest = lPath.IndexOf(RestTag, StringComparison.OrdinalIgnoreCase);
                int lFiles = lPath.IndexOf("/Files/", StringComparison.OrdinalIgnoreCase);
                if (lRest >= 0)
                {
                    string lBaseUrl = lRequest.Url.GetLeftPart(UriPartial.Authority) + lPath.Substring(0, lRest + 1);
                    var lAnswer = aServer.Call(lPath.Substring(lRest + RestTag.Length), lParams, lBaseUrl);
                    Write(lResponse, lAnswer == null ? 404 : 200, "application/json", (lAnswer ?? CmoServer.Error("Unknown function")).ToString());
                }
                else if (lPath.EndsWith("/MAGICAUTO", StringComparison.OrdinalIgnoreCase))
                {
                    string lPage = aServer.MagicAuto(lParams);
                    Write(lResponse, lPage == null ? 403 : 200, "text/html", lPage ?? "<html><body>Forbidden</body></html>");
                }
                else if (lFiles >= 0 && aServer.FindFile(lPath.Substring(lFiles + "/Files/".Length)) is string lFile)
                {
                    lResponse.ContentType = lFile.EndsWith(".png") ? "image/png" : lFile.EndsWith(".pdf") ? "application/pdf" : "text/plain";
                    byte[] lBytes = File.ReadAllBytes(lFile);
                    lResponse.OutputStream.Write(lBytes, 0, lBytes.Length);
                    lResponse.Close();
                }
                else
                {
                    Write(lResponse, 404, "text/plain", "Not found");
                }
            }
            catch (Exception lE)
            {
                Write(lResponse, 500, "application/json", CmoServer.Error(lE.Message).ToString());
            }
        }

        /// <summary>
        /// Query strings keep '+' as sent (the callers send unescaped text); form bodies use '+'
        /// for spaces.
        /// </summary>
        static Dictionary<string, string> ParseQuery(string aQuery, bool aIsForm)
        {
            var lParams = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string lPart in aQuery.Split('&'))
            {
                if (lPart.Length == 0) continue;
                int lEq = lPart.IndexOf('=');
                string lKey = lEq < 0 ? lPart : lPart.Substring(0, lEq);
                string lValue = lEq < 0 ? "" : lPart.Substring(lEq + 1);
                if (aIsForm) lValue = lValue.Replace('+', ' ');
                lParams[Uri.UnescapeDataString(lKey)] = Uri.UnescapeDataString(lValue);
            }
            return lParams;
        }

        static void Write(HttpListenerResponse aResponse, int aStatus, string aType, string aText)
        {
            byte[] lBytes = Encoding.UTF8.GetBytes(aText);
            aResponse.StatusCode = aStatus;
            aResponse.ContentType = aType + "; charset=utf-8";
            aResponse.OutputStream.Write(lBytes, 0, lBytes.Length);
            aResponse.Close();
        }
    }
}
