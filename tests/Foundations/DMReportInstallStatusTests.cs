using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using Xunit;

namespace LANRITOR.Tests.Foundations
{
    public class DMReportInstallStatusTests
    {
        /// <summary>
        /// DMReportInstallStatus.exe against the SC stand-in: MWSetting.xml and the SCLocatorURL
        /// setting beside the exe point it at 127.0.0.1.
        /// </summary>
        [Fact]
        public void ReportsInstallStatusToSc_AndNothingWhenAnArgumentIsMissing()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string dir = ProgramRunner.NewDir();
            string data = Path.Combine(dir, "sc");
            Directory.CreateDirectory(data);
            string customerGuid = Guid.NewGuid().ToString();
            string omGuid = Guid.NewGuid().ToString();
            File.WriteAllText(Path.Combine(data, "customers.txt"), customerGuid + "=var.example.test\n");

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string sc = "http://127.0.0.1:" + port;

            File.WriteAllText(Path.Combine(bin, "MWSetting.xml"),
                "<MWSetting><Entry Key='CustomerGuid' Value='" + customerGuid + "'/>" +
                "<Entry Key='SCMessagingURL' Value='" + sc + "/SCMessaging/ScWebServices.asmx'/></MWSetting>");
            string configFile = Path.Combine(bin, "DMReportInstallStatus.exe.config");
            var config = new XmlDocument();
            if (File.Exists(configFile)) config.Load(configFile); else config.LoadXml("<configuration/>");
            XmlNode appSettings = config.SelectSingleNode("/configuration/appSettings")
                ?? config.DocumentElement.PrependChild(config.CreateElement("appSettings"));
            appSettings.InnerXml = "<add key='SCLocatorURL' value='" + sc + "/api/v1/LicenseService/ScLocator'/>";
            config.Save(configFile);

            bool mono = Type.GetType("Mono.Runtime") != null;
            string standIn = Path.Combine(bin, "ScStandIn.exe");
            var psi = new ProcessStartInfo(mono ? "mono" : standIn, (mono ? "\"" + standIn + "\" " : "") + port + " \"" + data + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process server = Process.Start(psi))
            {
                try
                {
                    string line;
                    while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith("ScStandIn listening")) { }
                    Assert.NotNull(line);
                    string posted = Path.Combine(data, "DMInstallStatus", omGuid + ".xml");
                    string output;

                    ProgramRunner.Run("DMReportInstallStatus.exe", dir, out output, omGuid, "0");
                    Assert.False(File.Exists(posted));

                    ProgramRunner.Run("DMReportInstallStatus.exe", dir, out output, omGuid, "0", "Success");
                    var status = new XmlDocument();
                    status.Load(posted);
                    Assert.Equal("var.example.test", status.SelectSingleNode("/status/add[@name='VarDomainName']/@value").Value);
                    Assert.Equal("0", status.SelectSingleNode("/status/add[@name='ErrorCode']/@value").Value);
                    Assert.Equal("Success", status.SelectSingleNode("/status/add[@name='InstallStatus']/@value").Value);

                    // A report the SC rejects (here one without an OMGuid) is logged as a failure.
                    string drive = Environment.GetEnvironmentVariable("SystemDrive");
                    Environment.SetEnvironmentVariable("SystemDrive", dir);
                    try { ProgramRunner.Run("DMReportInstallStatus.exe", dir, out output, "", "0", "Success"); }
                    finally { Environment.SetEnvironmentVariable("SystemDrive", drive); }
                    Assert.Contains("(400) Bad Request", File.ReadAllText(Path.Combine(dir, "Program Files", "Level Platforms", "LANRITORSetupLogs", "LanritorSetups.log")));
                }
                finally
                {
                    server.Kill();
                }
            }
        }
    }
}
