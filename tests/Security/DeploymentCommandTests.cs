using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Communication.Commands;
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
    /// fetched by the service's RefreshCommandsFromSC and handed to the modules Main.cs starts;
    /// their status reaches the stand-in.
    /// </summary>
    [Collection("MWData database")]
    public class DeploymentCommandTests : IDisposable, IClassFixture<LANRITOR.Tests.Communication.ScStandInFixture>
    {
        readonly string dir = ProgramRunner.NewDir();
        readonly Guid site = Guid.NewGuid();
        readonly LANRITOR.Tests.Communication.ScStandInFixture sc;

        public DeploymentCommandTests(LANRITOR.Tests.Communication.ScStandInFixture sc)
        {
            this.sc = sc;
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + Path.Combine(dir, "MWData.sdf"), DatabaseType.SqlCe);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + Path.Combine(dir, "MWData.sdf")).CreateDatabase();
            foreach (string statement in (File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql")) + File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "S1.sql"))).Split(';').Where(s => s.Contains("CREATE")))
            {
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(statement.Substring(statement.IndexOf("CREATE"))));
            }
            OMCommonDataProvider.SetValueInMWConfig("InstallationID", site.ToString());
            sc.StartServiceCenter();
        }

        public void Dispose()
        {
            sc.StopServiceCenter();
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
            var s1 = (SentinelOneCommandData)sc.Sent().Single();
            Assert.Equal(device + " InstallPending", s1.DeviceGuid + " " + s1.DeploymentStatus);
            Queue(TextBasedOMCommands.InstallSentinelOne, "DeviceGuid", device.ToString(), "RegistrationToken", "tok", "DeploymentStatus", "3");
            new Service().Command(LightAgentConstants.Command.RefreshCommandsFromSC);   // the stored deployment is updated
            s1 = (SentinelOneCommandData)sc.Sent().Single();
            Assert.Equal(device + " Installed", s1.DeviceGuid + " " + s1.DeploymentStatus);

            new Service().Command(LightAgentConstants.Command.IBUDeploymentStatusReport);
            DataRow ibu = ((IBUDeploymentStatusCommandData)sc.Sent().Single()).Data.Rows.Cast<DataRow>().Single();
            Assert.Equal(device + " US Pending", ibu["DeviceGuid"] + " " + ibu["CountryCode"] + " " + ibu["Status"]);
        }

        void Queue(string command, params string[] args)
        {
            var arguments = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i += 2) arguments.Add(args[i], args[i + 1]);
            sc.Queue(new ServiceModuleCommand { OMGuid = site, Command = command, Args = arguments });
        }

        /// <summary>The service with its custom commands callable as the service control manager calls them.</summary>
        class Service : MWExpertSystem.Main
        {
            public void Command(LightAgentConstants.Command command)
            {
                OnCustomCommand((int)command);
            }
        }
    }
}
