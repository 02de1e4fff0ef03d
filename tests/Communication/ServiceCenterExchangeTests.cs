using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using LANRITOR.Business.Administration.Client.Communication;
using LANRITOR.Business.Administration.Common.Communication;
using LANRITOR.Common;
using LANRITOR.Communication.Core;
using LANRITOR.Communication.Wcf;
using LANRITOR.DataAccess.Sql;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.DataAccess.Communication;
using Xunit;

namespace LANRITOR.Tests.Communication
{
    /// <summary>
    /// A site talking to the Service Center stand-in (its own process) over WCF on 127.0.0.1 with
    /// MWNetHttpBinding.
    /// </summary>
    public class ServiceCenterExchangeTests : IDisposable
    {
        private readonly string dataDir = ProgramRunner.NewDir();
        private readonly int port;
        private readonly Guid omGuid = Guid.NewGuid();
        private Process standIn;

        public ServiceCenterExchangeTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + Path.Combine(dataDir, "MWData.sdf"), DatabaseType.SqlCe);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + Path.Combine(dataDir, "MWData.sdf")).CreateDatabase();
            TransmissionTests.CreateSchema();
        }

        public void Dispose()
        {
            StopStandIn();
            // Mono's WCF client leaves an ambient transaction on the calling thread.
            System.Transactions.Transaction.Current = null;
        }

        private void StartStandIn()
        {
            bool mono = Type.GetType("Mono.Runtime") != null;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScStandIn.exe");
            ProcessStartInfo psi = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port + " \"" + dataDir + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            standIn = Process.Start(psi);
            string line;
            while ((line = standIn.StandardOutput.ReadLine()) != null && !line.StartsWith("ScStandIn listening"))
            {
            }
        }

        private void StopStandIn()
        {
            if (standIn != null && !standIn.HasExited)
            {
                standIn.Kill();
                standIn.WaitForExit();
            }
        }

        private T Service<T>(string name)
        {
            MWNetHttpBinding binding = new MWNetHttpBinding { SecurityMode = NetHttpSecurityMode.None };
            return new ChannelFactory<T>(binding, new EndpointAddress("http://127.0.0.1:" + (port + 1) + "/scmessaging/" + name + "?SiteGuid=" + omGuid)).CreateChannel();
        }

        [Fact]
        public void QueuedDataWaitsForTheServiceCenterAndIsAcknowledgedByNumber()
        {
            TransmissionControllerPeer peer = new TransmissionControllerPeer(Service<ITransmissionControllerV6>("TransmissionController.svc"), omGuid);
            SqlGenericTransmissionControllerDataProvider store = new SqlGenericTransmissionControllerDataProvider();
            TransmissionControllerClient client = new TransmissionControllerClient(1, store, peer, new BinarySerializer(), null, new MyTrace());
            client.SendDataInterval = null;
            client.Initialize();
            client.SendData(Guid.NewGuid(), new ManagedElementChangeSet());
            client.SendData(Guid.NewGuid(), new BandwidthDataPoint { DeviceID = 4 });

            // The Service Center is down: after three tries both packages are still queued.
            client.SendPackagedData();
            Assert.False(client.IsConnectionUp);
            Assert.Equal(2, client.GetUndeliveredPackagesToSend().Count);

            StartStandIn();
            client.SendPackagedData();

            Assert.Equal(2, store.GetTransmissionControllerStatus(1).AckProcessedID);
            Assert.Empty(client.GetUndeliveredPackagesToSend());
            string[] received = File.ReadAllLines(Path.Combine(dataDir, "Transmission", omGuid + ".received"));
            Assert.Equal(new[] { "1\tLANRITOR.Common.ManagedElementChangeSet", "2\tLANRITOR.Common.BandwidthDataPoint" }, received);
        }
    }
}
