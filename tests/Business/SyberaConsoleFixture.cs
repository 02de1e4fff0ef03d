using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Midalin.MW.Business.DataProvider.UAV;

namespace LANRITOR.Tests.Business
{
    /// <summary>The SYBERA console stand-in (stubs/SyberaConsole) as its own process, with AvmUrl pointed at it.</summary>
    public sealed class SyberaConsoleFixture : IDisposable
    {
        private readonly Process process;
        public readonly string Url;

        public SyberaConsoleFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SyberaConsole.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            process = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            process.StandardOutput.ReadLine();   // "SyberaConsole listening on ..."
            new UavConfigDataProvider().SetUavConfigValue("AvmUrl", Url);
        }

        /// <summary>What the AV agent on a device reports to the console.</summary>
        public void AgentReports(string accountId, string agentUuid, string reportJson)
        {
            using (var client = new HttpClient())
            {
                var res = client.PutAsync(Url + "agent/accounts/" + accountId + "/devices/" + agentUuid,
                    new StringContent(reportJson, Encoding.UTF8, "application/json")).Result;
                res.EnsureSuccessStatusCode();
            }
        }

        public void Dispose()
        {
            process.Kill();
            process.Dispose();
        }
    }
}
