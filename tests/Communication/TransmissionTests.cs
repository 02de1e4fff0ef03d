using System;
using System.Collections.Generic;
using System.IO;
using System.Transactions;
using LANRITOR.Common;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Communication.Core;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.DataAccess.Communication;
using Xunit;

namespace LANRITOR.Tests.Communication
{
    /// <summary>
    /// The reliable transmission's rules, with the site's TransmissionControllerClient on its SQL CE
    /// store (the stand-in over SQLite) talking straight to a receiving TransmissionController.
    /// </summary>
    public class TransmissionTests : IDisposable
    {
        private readonly string databaseFile = Path.Combine(ProgramRunner.NewDir(), "MWData.sdf");
        private readonly ITransmissionControllerDataProvider store = new SqlGenericTransmissionControllerDataProvider();

        public TransmissionTests()
        {
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + databaseFile, DatabaseType.SqlCe);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + databaseFile).CreateDatabase();
            CreateSchema();
        }

        internal static void CreateSchema()
        {
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "Communication.sql"));
            foreach (string statement in schema.Split(';'))
            {
                if (statement.Trim().Length > 0)
                    SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(statement));
            }
        }

        public void Dispose()
        {
            File.Delete(databaseFile);
        }

        /// <summary>Hands each package on in order and acknowledges it, optionally inside a transaction the test aborts.</summary>
        private class Receiver : IDataReceiver
        {
            public TransmissionController Controller;
            public readonly List<KeyValuePair<int, object>> Received = new List<KeyValuePair<int, object>>();

            public void ReceiveData(int sequenceID, object header, object data)
            {
                Received.Add(new KeyValuePair<int, object>(sequenceID, data));
                Controller.AcknowledgeProcessComplete(sequenceID);
            }
        }

        /// <summary>The peer of the client: whichever receiving controller is current.</summary>
        private class DirectPeer : ICommunicationPeer
        {
            public TransmissionController Target;
            public CommunicationStatus PostData(byte[] data) { return Target.ReceiveData(data); }
            public CommunicationStatus CheckStatus() { return Target.CheckStatus(); }
        }

        private Receiver NewReceiver(int controllerID)
        {
            Receiver receiver = new Receiver();
            receiver.Controller = new TransmissionController(controllerID, store, null, new BinarySerializer(), receiver);
            receiver.Controller.Initialize();
            return receiver;
        }

        private TransmissionControllerClient NewClient(ICommunicationPeer peer)
        {
            TransmissionControllerClient client = new TransmissionControllerClient(1, store, peer, new BinarySerializer(), null, new MyTrace());
            client.SendDataInterval = null;
            client.Initialize();
            return client;
        }

        private static BandwidthDataPoint Point(int deviceID)
        {
            return new BandwidthDataPoint { DeviceID = deviceID };
        }

        [Fact]
        public void PackagesAreNumberedSentInOrderAndPurgedOnceProcessed()
        {
            Receiver receiver = NewReceiver(100);
            TransmissionControllerClient client = NewClient(new DirectPeer { Target = receiver.Controller });

            client.SendData(Guid.NewGuid(), Point(7));
            client.SendData(Guid.NewGuid(), Point(8));
            Assert.Equal(2, store.GetTransmissionControllerStatus(1).MaxPackageID);

            client.SendPackagedData();

            Assert.Equal(new[] { 1, 2 }, receiver.Received.ConvertAll(r => r.Key));
            Assert.Equal(8, ((BandwidthDataPoint)receiver.Received[1].Value).DeviceID);
            Assert.Equal(2, store.GetTransmissionControllerStatus(1).AckProcessedID);
            Assert.Empty(client.GetUndeliveredPackagesToSend());
            Assert.Empty(store.GetPackages(1, 1, 2, int.MaxValue));
        }

        [Fact]
        public void APeerThatLostItsPlaceGetsThePendingPackagesRenumbered()
        {
            DirectPeer peer = new DirectPeer { Target = NewReceiver(100).Controller };
            TransmissionControllerClient client = NewClient(peer);
            client.SendData(Guid.NewGuid(), Point(1));
            client.SendData(Guid.NewGuid(), Point(2));
            client.SendPackagedData();
            client.SendData(Guid.NewGuid(), Point(3));

            // The receiving end starts over: it has processed nothing and refuses package 3.
            Receiver fresh = NewReceiver(200);
            peer.Target = fresh.Controller;
            client.SendPackagedData();
            Assert.Empty(fresh.Received);
            Assert.Equal(1, store.GetTransmissionControllerStatus(1).MaxPackageID);

            client.SendPackagedData();
            Assert.Single(fresh.Received);
            Assert.Equal(1, fresh.Received[0].Key);
            Assert.Equal(3, ((BandwidthDataPoint)fresh.Received[0].Value).DeviceID);
        }

        [Fact]
        public void APeerAheadOfThisSiteMovesTheNumberingPastIt()
        {
            Receiver receiver = NewReceiver(100);
            DirectPeer peer = new DirectPeer { Target = receiver.Controller };
            TransmissionControllerClient client = NewClient(peer);
            receiver.Controller.ProcessedID = receiver.Controller.ReceivedID = 5;

            client.CheckOutOfSync();
            client.SendData(Guid.NewGuid(), Point(9));
            client.SendPackagedData();

            Assert.Equal(6, receiver.Received[0].Key);
        }

        [Fact]
        public void CleanupPastTheBacklogLimitDropsTheOldestAndRenumbersTheRest()
        {
            TransmissionControllerClient client = NewClient(new DirectPeer());
            client.MaxBackLogSizeInMb = 0;
            for (int i = 0; i < 4; i++)
                client.SendData(Guid.NewGuid(), new byte[300 * 1024 + i], true);

            client.Cleanup();

            Assert.Equal(3, store.GetTransmissionControllerStatus(1).MaxPackageID);
            List<Package> left = store.GetPackages(1, 1, 3, int.MaxValue);
            Assert.Equal(new[] { 1, 2, 3 }, left.ConvertAll(p => p.SequenceID));
            Assert.Equal(300 * 1024 + 1, left[0].Data.Length);

            client.MaxBackLogSizeInMb = 1;
            client.Cleanup();
            Assert.Equal(3, store.GetTransmissionControllerStatus(1).MaxPackageID);
        }

        private static byte[] Submission(int maxPackageID, params int[] sequenceIDs)
        {
            BinarySerializer serializer = new BinarySerializer();
            DataSubmission submission = new DataSubmission { CurrentMaxPackageID = maxPackageID };
            foreach (int sequenceID in sequenceIDs)
                submission.AddPackage(new Package(sequenceID, Guid.NewGuid(), serializer.Serialize(Point(sequenceID))));
            return serializer.Serialize(submission);
        }

        [Fact]
        public void TheReceiverHandsOnOnlyTheNextPackagesInOrder()
        {
            Receiver receiver = NewReceiver(100);

            CommunicationStatus status = receiver.Controller.ReceiveData(Submission(3, 2, 3));
            Assert.Empty(receiver.Received);
            Assert.Equal(0, status.ReceivedID);

            status = receiver.Controller.ReceiveData(Submission(3, 1, 2, 3));
            Assert.Equal(new[] { 1, 2, 3 }, receiver.Received.ConvertAll(r => r.Key));
            Assert.Equal(3, status.ProcessedID);
            Assert.Throws<PackageProcessedOutOfOrderException>(() => receiver.Controller.AcknowledgeProcessComplete(3));
        }

        [Fact]
        public void AnAcknowledgementRolledBackLeavesThePackageUnprocessed()
        {
            Receiver receiver = NewReceiver(100);
            receiver.Controller.ReceiveData(Submission(1, 1));

            using (new TransactionScope())
            {
                receiver.Controller.AcknowledgeProcessComplete(2);
            }

            Assert.Equal(1, receiver.Controller.CheckStatus().ProcessedID);
            receiver.Controller.AcknowledgeProcessComplete(2);
            Assert.Equal(2, receiver.Controller.CheckStatus().ProcessedID);
        }
    }
}
