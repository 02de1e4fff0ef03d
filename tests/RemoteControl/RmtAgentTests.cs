using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Business.Administration.Common.RemoteAccess;
using LANRITOR.Common.CompressionLibrary;
using LANRITOR.Communication.Commands;
using LANRITOR.Communication.Wcf;
using LANRITOR.RemoteAccess.Common;
using Xunit;

namespace LANRITOR.Tests.RemoteControl
{
    /// <summary>
    /// RmtAgent started as its own process against the central-server stand-in: it takes the session's RAS command,
    /// relays the technician's tool request to its local tool service and the answer back, and exits when the session
    /// is closed.
    /// </summary>
    public class RmtAgentTests : IDisposable
    {
        private readonly string dataDir = ProgramRunner.NewDir();
        private Process standIn;
        private Process agent;

        public void Dispose()
        {
            foreach (Process p in new[] { agent, standIn })
            {
                if (p != null && !p.HasExited)
                {
                    p.Kill();
                    p.WaitForExit();
                }
            }
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static Process Start(string exeName, string args)
        {
            bool mono = Type.GetType("Mono.Runtime") != null;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName);
            var psi = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(psi);
        }

        private static T Open<T>(string url)
        {
            return new ChannelFactory<T>(new MWNetHttpBinding { SecurityMode = NetHttpSecurityMode.None }, new EndpointAddress(url)).CreateChannel();
        }

        [Fact]
        public void RelaysAToolRequestAndExitsWhenTheSessionCloses()
        {
            int port = FreePort();
            standIn = Start("ScStandIn.exe", port + " \"" + dataDir + "\"");
            string line;
            while ((line = standIn.StandardOutput.ReadLine()) != null && !line.StartsWith("ScStandIn listening"))
            {
            }
            // The tool services' port of the shipped RmtAgent.exe.config, moved off the one ToolServicesTests keeps.
            int toolPort = FreePort();
            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RmtAgent.exe.config");
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "key=\"ServicesPort\" value=\"\\d+\"", "key=\"ServicesPort\" value=\"" + toolPort + "\""));

            string scMessaging = "http://127.0.0.1:" + (port + 1) + "/scmessaging/";
            Guid raServer = Guid.NewGuid();
            Guid session = Guid.NewGuid();
            agent = Start("RmtAgent.exe", raServer + " " + scMessaging);
            var output = new StringBuilder();
            agent.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            agent.BeginOutputReadLine();

            // A session for another remote service is not the agent's: it starts no transfer for it.
            Guid rdpSession = Guid.NewGuid();
            IOMCommandServiceV6 commands = Open<IOMCommandServiceV6>(scMessaging + "OMCommand.svc");
            commands.RunCommand(new RasCommand(rdpSession, Guid.NewGuid(), "127.0.0.1", 3389, "RDP", "", false, raServer, false));
            commands.RunCommand(new RasCommand(session, Guid.NewGuid(), "127.0.0.1", 0, "ManagementTools", "", false, raServer, false));
            ITechGatewayV6 tech = Open<ITechGatewayV6>(scMessaging + "RemoteControl/TechGatewayService.svc");
            string action = "\"http://tempuri.org/ITargetContext/GetTargetContext\"";
            byte[] body = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><GetTargetContext xmlns=\"http://tempuri.org/\"/></s:Body></s:Envelope>");
            Guid tx = tech.SendRequestToOM(new SoapTransferMessage { SessionGuid = session, Action = action, Body = body });
            SoapTransferMessage answer = tech.ReceiveResponseFromOM(session, tx);

            // What the agent's tool service answers the agent's own call (on Mono: 401, its listener has no Negotiate).
            var direct = (HttpWebRequest)WebRequest.Create("http://localhost:" + toolPort + "/ITargetContext");
            direct.Method = "POST";
            direct.ContentType = "text/xml; charset=utf-8";
            direct.UseDefaultCredentials = true;
            direct.Headers.Add("SOAPAction", action);
            using (Stream s = direct.GetRequestStream()) s.Write(body, 0, body.Length);
            WebResponse response;
            try { response = direct.GetResponse(); } catch (WebException ex) { response = ex.Response; }
            string expected;
            using (var reader = new StreamReader(response.GetResponseStream())) expected = reader.ReadToEnd();

            Assert.NotNull(answer);
            Assert.Equal(expected, Encoding.UTF8.GetString(CompressionHelper.DecompressBytes(answer.Body)));
            tech.CloseFromTech(session, "done");
            Assert.True(agent.WaitForExit(60000), output.ToString());
            Assert.Contains("Connection request received: Session " + session, output.ToString());
            Assert.DoesNotContain("Session " + rdpSession, output.ToString());
            foreach (string host in new[] { "IRegistryEditor", "IReBootService", "IUserGroupService" })
            {
                Assert.Contains("Metadata Url: http://localhost:" + toolPort + "/" + host + "Metadata", output.ToString());
            }
        }

        [Fact]
        public void WithTooFewArgumentsSaysSoAndReturns()
        {
            string output;
            Assert.Equal(0, ProgramRunner.Run("RmtAgent.exe", dataDir, out output, Guid.NewGuid().ToString()));
            Assert.Contains("RA Server Guid and SC Messaging URL are required.", output);
        }
    }
}
