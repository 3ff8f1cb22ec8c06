using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VelvoMex;
using Xunit;

namespace MapMagic.Tests
{
    /// <summary>
    /// Starts the REST server stand-in on a free 127.0.0.1 port for the tests of one collection,
    /// with its own output folder.
    /// </summary>
    public class RestServerFixture : IDisposable
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../.."));
        readonly Process mServer;
        public readonly string BaseUrl;
        public readonly string RestUrl;
        public readonly string OutDir = Path.Combine(Path.GetTempPath(), "RestServerTest-" + Guid.NewGuid().ToString("N"));

        public RestServerFixture()
        {
            var lProbe = new TcpListener(IPAddress.Loopback, 0);
            lProbe.Start();
            int lPort = ((IPEndPoint)lProbe.LocalEndpoint).Port;
            lProbe.Stop();
            BaseUrl = "http://127.0.0.1:" + lPort + "/hosted/cmo.dll/";
            RestUrl = BaseUrl + "REST/4.0/";
            string lExe = Path.Combine(Root, "stubs/RestServer/bin/Debug/RestServer.exe");
            mServer = Process.Start(new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
                $"\"{lExe}\" --port {lPort} --data \"{Path.Combine(Root, "stubs/RestServer/data")}\" --out \"{OutDir}\"") { UseShellExecute = false });
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new WebClient().DownloadString(RestUrl + "VersionNH");
                    return;
                }
                catch (WebException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("REST server stand-in did not start");
        }

        /// <summary>
        /// A client of the demo user, logged in (ending any other session of the user), for setting
        /// up and looking at the server's state.
        /// </summary>
        public CmRestCmds DemoClient()
        {
            var lRest = new CmRestCmds(RestUrl, "DEMO", "demo", "demo-pass", "demo-key", "", new Version());
            lRest.mHandle = lRest.Login("", true, true).mJson["Handle"].ToString();
            return lRest;
        }

        public void Dispose()
        {
            mServer.Kill();
        }
    }

    [CollectionDefinition("RestServer")]
    public class RestServerCollection : ICollectionFixture<RestServerFixture>
    {
    }
}
