using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Midalin.MW.OM.DataAccess;
using Newtonsoft.Json;

namespace LANRITOR.Tests.Patching
{
    /// <summary>The update server stand-in (stubs/UpdateServer) as its own process on the given data, with MWConfig MwusUrl pointed at it.</summary>
    public sealed class UpdateServerProcess : IDisposable
    {
        private readonly Process process;

        public UpdateServerProcess(string dir, object data)
        {
            string file = Path.Combine(dir, "mwus.json");
            File.WriteAllText(file, JsonConvert.SerializeObject(data));
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateServer.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            process = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port + " \"" + file + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            process.StandardOutput.ReadLine();   // "UpdateServer listening on ..."
            OMCommonDataProvider.SetValueInMWConfig("MwusUrl", "http://127.0.0.1:" + port + "/");
            OMCommonDataProvider.SetValueInMWConfig("MwusApiKey", "key");
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }
    }
}
