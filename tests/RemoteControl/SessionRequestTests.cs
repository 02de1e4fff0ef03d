using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Business.Administration.Common.Communication;
using LANRITOR.Business.Administration.Common.Install;
using LANRITOR.Business.Administration.Common.RemoteAccess;
using LANRITOR.Common.Configuration;
using LANRITOR.Communication.Commands;
using LANRITOR.Communication.Wcf;
using LANRITOR.OM.Desktop;
using Midalin.MW.OM.Business.RemoteAccess;
using Midalin.MW.RemoteControlServer.Business;
using Xunit;

namespace LANRITOR.Tests.RemoteControl
{
    /// <summary>
    /// A RAS command queued at the Service Center stand-in (its own process) is polled by the service's fast-command
    /// poller, reaches SessionRequestManager, asks DesktopReporter for consent and answers the technician.
    /// </summary>
    public class SessionRequestTests : IDisposable
    {
        /// <summary>The admin proxy of the service's domain, on the stand-in's plain-HTTP command endpoint.</summary>
        public class StandInAdminProxy : AdminProxy
        {
            private readonly string url;
            public StandInAdminProxy(string url) { this.url = url; }
            public override IOMCommandServiceV6 GetOMCommandService()
            {
                return new ChannelFactory<IOMCommandServiceV6>(new MWNetHttpBinding { SecurityMode = NetHttpSecurityMode.None }, new EndpointAddress(url)).CreateChannel();
            }
            public override IOMInstallerServiceV8 GetInstallerService() { throw new NotSupportedException(); }
            public override ITransmissionControllerV6 GetTransmissionControllerService() { throw new NotSupportedException(); }
            public override IBridgeV6 GetBridgeService() { throw new NotSupportedException(); }
            public override IHostGatewayV6 GetHostGatewayService() { throw new NotSupportedException(); }
            public override IErrorReportingV6 GetErrorReportingService() { throw new NotSupportedException(); }
            public override IAppServerCommunicationV6hf GetAppServerCommunicationService() { throw new NotSupportedException(); }
        }

        /// <summary>The service's side, started as PremiumRC's Entry starts it.</summary>
        public class ServiceHost : MarshalByRefObject
        {
            public void Start(string mwConfig, string url, Guid omGuid)
            {
                // What Windows always holds, and DesktopReporter reads at its start.
                Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\ProductOptions", "ProductType", "WinNT");
                Configurator.MWExpertSystemConfigPathOverride = mwConfig;
                DesktopReporter.Instance.StartReporting();
                AdminProxy.CurrentAdminProxy = new StandInAdminProxy(url);
                FastCommandPoller.Instance.Initialize(omGuid, false);
                SessionRequestManager.Instance.Initialize(FastCommandPoller.Instance);
            }

            public void Stop()
            {
                FastCommandPoller.Instance.StopListening();
                DesktopReporter.Instance.StopReporting();
                System.Transactions.Transaction.Current = null;
            }
        }

        private readonly string dataDir = ProgramRunner.NewDir();
        private readonly AppDomain domain = AppDomain.CreateDomain("PremiumRC", null, AppDomain.CurrentDomain.SetupInformation);
        private Process standIn;
        private ServiceHost service;

        public void Dispose()
        {
            try
            {
                if (service != null) service.Stop();
            }
            finally
            {
                if (standIn != null && !standIn.HasExited)
                {
                    standIn.Kill();
                    standIn.WaitForExit();
                }
            }
            AppDomain.Unload(domain);
            System.Transactions.Transaction.Current = null;
        }

        [Fact]
        public void RasCommandIsConsentedAndAnswered()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            bool mono = Type.GetType("Mono.Runtime") != null;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScStandIn.exe");
            standIn = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port + " \"" + dataDir + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            string line;
            while ((line = standIn.StandardOutput.ReadLine()) != null && !line.StartsWith("ScStandIn listening"))
            {
            }

            Guid omGuid = Guid.NewGuid();
            string url = "http://127.0.0.1:" + (port + 1) + "/scmessaging/OMCommand.svc?SiteGuid=" + omGuid;
            string mwConfig = Path.Combine(dataDir, "MWExpertSystem.exe.config");
            File.WriteAllText(mwConfig, "<configuration><MW><General /></MW></configuration>");
            service = (ServiceHost)domain.CreateInstanceAndUnwrap(typeof(ServiceHost).Assembly.FullName, typeof(ServiceHost).FullName);
            service.Start(mwConfig, url, omGuid);

            var command = new RasCommand(Guid.NewGuid(), Guid.NewGuid(), "127.0.0.1", 3389, "RDP", "", true, omGuid, false);
            var technician = new StandInAdminProxy(url).GetOMCommandService();
            // Mono's WCF serves one call at a time, so the technician does not wait; the consent result is sent only
            // when consent was asked, and the stand-in keeps it as sent: allowed, as no one is logged on to ask.
            Assert.Null(technician.RunCommand(command));
            string results = Path.Combine(dataDir, "CommandResults", omGuid + ".txt");
            for (int i = 0; i < 300 && !File.Exists(results); i++) System.Threading.Thread.Sleep(100);
            Assert.Equal(new[] { command.CommandGuid + "\tLANRITOR.Communication.Commands.RasCommandResult" }, File.ReadAllLines(results));
            var answer = (RasCommandResult)new LANRITOR.Communication.Core.BinarySerializer().DeSerialize(
                File.ReadAllBytes(Path.Combine(dataDir, "CommandResults", omGuid.ToString(), command.CommandGuid + ".bin")));
            Assert.Equal("Allowed", answer.ConsentResult.ToString());
        }
    }
}
