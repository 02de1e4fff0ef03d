using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Communication.Commands;
using LANRITOR.Communication.Wcf;
using LANRITOR.DataAccess.Sql;
using IXTADOR.Common.Common;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.MWExpertSystem.Business;
using Midalin.MW.OM.MWExpertSystem.Business.RmmAgentFramework;
using Xunit;

namespace LANRITOR.Tests.Security
{
    /// <summary>
    /// Deployment commands queued at the Service Center stand-in (its own process on 127.0.0.1),
    /// fetched by the service's RefreshCommandsFromSC and handed to the modules Main.cs starts.
    /// </summary>
    [Collection("MWData database")]
    public class DeploymentCommandTests : IDisposable
    {
        readonly string dir = ProgramRunner.NewDir();
        readonly Guid site = Guid.NewGuid();
        readonly int port;
        readonly Process standIn;

        public DeploymentCommandTests()
        {
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + Path.Combine(dir, "MWData.sdf"), DatabaseType.SqlCe);
            foreach (string statement in (File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql")) + File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "S1.sql"))).Split(';').Where(s => s.Contains("CREATE")))
            {
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(statement.Substring(statement.IndexOf("CREATE"))));
            }
            OMCommonDataProvider.SetValueInMWConfig("InstallationID", site.ToString());
            KeyValuePair<string, object> old;
            while (ServiceCenterReports.TryDequeue(out old)) { }

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            bool mono = Type.GetType("Mono.Runtime") != null;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScStandIn.exe");
            standIn = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port + " \"" + dir + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            string line;
            while ((line = standIn.StandardOutput.ReadLine()) != null && !line.StartsWith("ScStandIn listening")) { }
            AdminProxy.CurrentAdminProxy = new StandInAdminProxy(port);
        }

        public void Dispose()
        {
            AdminProxy.CurrentAdminProxy = null;
            if (!standIn.HasExited)
            {
                standIn.Kill();
                standIn.WaitForExit();
            }
            // Mono's WCF client leaves an ambient transaction on the calling thread.
            System.Transactions.Transaction.Current = null;
        }

        [Fact]
        public void SentinelOneAndBackupAgentDeployments_FromTheServiceCenter_AreStoredAndTheirStatusReported()
        {
            Midalin.MW.OM.MWExpertSystem.Business.S1.Entry.Main();
            Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.FenvofenBackUp.Deployment.Entry.Main();
            Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.FenvofenBackUp.DeploymentStatusReport.Entry.Main();
            Guid device = Guid.NewGuid();
            Queue(TextBasedOMCommands.InstallSentinelOne, "DeviceGuid", device.ToString(), "RegistrationToken", "tok", "DeploymentStatus", "1");
            Queue(TextBasedOMCommands.DeployFenvofenBackUpAgent, "DeviceGuid", device.ToString(), "CountryCode", "CA");
            Queue(TextBasedOMCommands.DeployFenvofenBackUpAgent, "DeviceGuid", device.ToString(), "CountryCode", "US");   // the newer request for a device replaces the older

            new Service().Command(LightAgentConstants.Command.RefreshCommandsFromSC);
            var s1 = (SentinelOneCommandData)ServiceCenterReportsTaken().Single().Value;
            Assert.Equal(device + " InstallPending", s1.DeviceGuid + " " + s1.DeploymentStatus);
            Assert.Equal(3, File.ReadAllLines(Path.Combine(dir, "CommandResults", site + ".txt")).Length);

            new Service().Command(LightAgentConstants.Command.IBUDeploymentStatusReport);
            DataRow ibu = ((IBUDeploymentStatusCommandData)ServiceCenterReportsTaken().Single(r => r.Key == "IBUDeploymentStatus").Value).Data.Rows.Cast<DataRow>().Single();
            Assert.Equal(device + " US Pending", ibu["DeviceGuid"] + " " + ibu["CountryCode"] + " " + ibu["Status"]);
        }

        void Queue(string command, params string[] args)
        {
            var arguments = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i += 2) arguments.Add(args[i], args[i + 1]);
            Assert.Null(Channel<IOMCommandServiceV6>(port, "OMCommand.svc", site).RunCommand(new ServiceModuleCommand { OMGuid = site, Command = command, Args = arguments }));
        }

        static List<KeyValuePair<string, object>> ServiceCenterReportsTaken()
        {
            var list = new List<KeyValuePair<string, object>>();
            KeyValuePair<string, object> r;
            while (ServiceCenterReports.TryDequeue(out r)) list.Add(r);
            return list;
        }

        static T Channel<T>(int port, string name, Guid site)
        {
            MWNetHttpBinding binding = new MWNetHttpBinding { SecurityMode = NetHttpSecurityMode.None };
            return new ChannelFactory<T>(binding, new EndpointAddress("http://127.0.0.1:" + (port + 1) + "/scmessaging/" + name + "?SiteGuid=" + site)).CreateChannel();
        }

        /// <summary>The service with its custom commands callable as the service control manager calls them.</summary>
        class Service : MWExpertSystem.Main
        {
            public void Command(LightAgentConstants.Command command)
            {
                OnCustomCommand((int)command);
            }
        }

        /// <summary>The service's proxy with its command endpoint pointed at the stand-in.</summary>
        class StandInAdminProxy : Midalin.MW.OM.Business.OMAdminProxy
        {
            readonly int port;

            public StandInAdminProxy(int port)
            {
                this.port = port;
            }

            public override IOMCommandServiceV6 GetOMCommandService()
            {
                return Channel<IOMCommandServiceV6>(port, "OMCommand.svc", DataBaseUtil.GetSiteGUID());
            }
        }
    }
}
