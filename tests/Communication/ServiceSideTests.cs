using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Business.Administration.Common.Communication;
using LANRITOR.Common;
using LANRITOR.Communication.Commands;
using LANRITOR.Communication.Wcf;
using LANRITOR.DataAccess.Sql;
using LANRITOR.ExpertSystem.ActionManagers;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.DataAccess.Communication;
using Midalin.MW.OM.MWExpertSystem.Business.Communication;
using Midalin.MW.OM.MWExpertSystem.Business.RmmAgentFramework;
using Xunit;

namespace LANRITOR.Tests.Communication
{
    /// <summary>
    /// The service's side of the exchange: the communication module started as the service starts
    /// it, its custom commands run through MWExpertSystem's Main, the Service Center stand-in in
    /// its own process on 127.0.0.1.
    /// </summary>
    public class ServiceSideTests : IDisposable
    {
        private readonly string dataDir = ProgramRunner.NewDir();
        private readonly int port;
        private readonly Guid siteGuid = Guid.NewGuid();
        private readonly Process standIn;

        public ServiceSideTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + Path.Combine(dataDir, "MWData.sdf"), DatabaseType.SqlCe);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + Path.Combine(dataDir, "MWData.sdf")).CreateDatabase();
            TransmissionTests.CreateSchema();
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("CREATE TABLE [MWConfig] ([Key] NVARCHAR(100) NOT NULL PRIMARY KEY, [Value] NTEXT NULL)"));
            OMCommonDataProvider.SetValueInMWConfig("InstallationID", siteGuid.ToString());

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

            AdminProxy.CurrentAdminProxy = new StandInAdminProxy(port);
            Entry.Main();
        }

        public void Dispose()
        {
            try
            {
                ServiceCenter.Instance.Stop();
                AdminProxy.CurrentAdminProxy = null;
            }
            finally
            {
                if (!standIn.HasExited)
                {
                    standIn.Kill();
                    standIn.WaitForExit();
                }
            }
            // Mono's WCF client leaves an ambient transaction on the calling thread.
            System.Transactions.Transaction.Current = null;
        }

        [Fact]
        public void FlushAndSendAllDataPostsTheBufferedDataAtOnceAndItIsAcknowledged()
        {
            ManagedElementChangeSetBuffer.Instance.Add(new ManagedElementChangeSet());
            BandwidthDataBuffer.Instance.Add(new BandwidthDataPoint { DeviceID = 4 });

            new Service().Command(LightAgentConstants.Command.ForceFlushAndSendAllData);

            Assert.Equal(new[] { "1\tLANRITOR.Common.ManagedElementChangeSet", "2\tLANRITOR.Common.BandwidthDataPoint" },
                File.ReadAllLines(Path.Combine(dataDir, "Transmission", siteGuid + ".received")));
            Assert.Equal(2, new SqlGenericTransmissionControllerDataProvider().GetTransmissionControllerStatus(1).AckProcessedID);
        }

        [Fact]
        public void ACommandQueuedForTheSiteIsProcessedAndItsResultPostedBack()
        {
            ServiceModuleCommand command = new ServiceModuleCommand
            {
                OMGuid = siteGuid,
                Command = TextBasedOMCommands.UpdateNetworkServices,
                Args = new Dictionary<string, string> { { "DeviceID", "4" } }
            };
            Assert.Null(Channel<IOMCommandServiceV6>(port, "OMCommand.svc", siteGuid).RunCommand(command));
            Processor processor = new Processor();
            ActionSCCommands.Instance().Processors.Add(processor);
            try
            {
                new Service().Command(LightAgentConstants.Command.RefreshCommandsFromSC);
            }
            finally
            {
                ActionSCCommands.Instance().Processors.Remove(processor);
            }

            Assert.Equal(new[] { "UpdateNetworkServices DeviceID=4" }, processor.Processed);
            Assert.Equal(new[] { command.CommandGuid + "\tLANRITOR.Communication.Commands.DefaultFastCommandResult" },
                File.ReadAllLines(Path.Combine(dataDir, "CommandResults", siteGuid + ".txt")));
        }

        private static T Channel<T>(int port, string name, Guid site)
        {
            MWNetHttpBinding binding = new MWNetHttpBinding { SecurityMode = NetHttpSecurityMode.None };
            return new ChannelFactory<T>(binding, new EndpointAddress("http://127.0.0.1:" + (port + 1) + "/scmessaging/" + name + "?SiteGuid=" + site)).CreateChannel();
        }

        /// <summary>The service with its custom commands callable as the service control manager calls them.</summary>
        private class Service : MWExpertSystem.Main
        {
            public void Command(LightAgentConstants.Command command)
            {
                OnCustomCommand((int)command);
            }
        }

        /// <summary>The service's proxy, with the endpoints the service's config names pointed at the stand-in.</summary>
        private class StandInAdminProxy : Midalin.MW.OM.Business.OMAdminProxy
        {
            private readonly int port;

            public StandInAdminProxy(int port)
            {
                this.port = port;
            }

            public override ITransmissionControllerV6 GetTransmissionControllerService()
            {
                return Channel<ITransmissionControllerV6>(port, "TransmissionController.svc", DataBaseUtil.GetSiteGUID());
            }

            public override IOMCommandServiceV6 GetOMCommandService()
            {
                return Channel<IOMCommandServiceV6>(port, "OMCommand.svc", DataBaseUtil.GetSiteGUID());
            }
        }

        private class Processor : ICommandProcessor
        {
            public readonly List<string> Processed = new List<string>();

            public bool IsInterestedIn(string commandName)
            {
                return commandName == TextBasedOMCommands.UpdateNetworkServices;
            }

            public void ProcessCommand(string commandName, DataSet ds)
            {
                foreach (DataRow arg in ds.Tables["Args"].Rows)
                    Processed.Add(commandName + " " + arg["Name"] + "=" + arg["Value"]);
            }
        }
    }
}
