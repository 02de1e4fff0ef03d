// Stand-in for the SC's TransmissionController.svc (see WcfServices.cs): one receiving
// TransmissionController of the project per site, whose counters are kept in
// <dataDir>/Transmission/<site>.status so that they outlive a restart; each package it hands on
// is written to <site>.received ("sequence<TAB>type"), its data kept as serialized by the site in
// <site>/<sequence>.bin, and acknowledged as processed.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.ServiceModel;
using LANRITOR.Business.Administration.Common.Communication;
using LANRITOR.Communication.Core;
using LANRITOR.DataAccess.Sql.Communication;

namespace ScStandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any)]
    public class TransmissionControllerService : ITransmissionControllerV6
    {
        readonly Dictionary<Guid, TransmissionController> controllers = new Dictionary<Guid, TransmissionController>();

        public CommunicationStatus CheckOMStatus(Guid omGuid)
        {
            return For(omGuid).CheckStatus();
        }

        public CommunicationStatus PostOMData(Guid omGuid, byte[] data)
        {
            return For(omGuid).ReceiveData(data);
        }

        TransmissionController For(Guid omGuid)
        {
            lock (controllers)
            {
                TransmissionController controller;
                if (!controllers.TryGetValue(omGuid, out controller))
                {
                    string file = Path.Combine(StandInState.SiteDir("Transmission"), omGuid.ToString());
                    SiteReceiver receiver = new SiteReceiver(file + ".received");
                    controller = new TransmissionController(0, new StatusFile(file + ".status"), null, new BinarySerializer(), receiver);
                    receiver.Controller = controller;
                    controller.Initialize();
                    controllers[omGuid] = controller;
                }
                return controller;
            }
        }

        class SiteReceiver : IDataReceiver
        {
            readonly string file;
            public TransmissionController Controller;

            public SiteReceiver(string file)
            {
                this.file = file;
            }

            public void ReceiveData(int sequenceID, object header, object data)
            {
                File.AppendAllText(file, sequenceID + "\t" + data.GetType().FullName + Environment.NewLine);
                string kept = Path.ChangeExtension(file, null);
                Directory.CreateDirectory(kept);
                File.WriteAllBytes(Path.Combine(kept, sequenceID + ".bin"), new BinarySerializer().Serialize(data));
                Controller.AcknowledgeProcessComplete(sequenceID);
            }
        }

        /// <summary>
        /// The receiving controller's counters in a file of five numbers; the SC keeps no packages.
        /// </summary>
        class StatusFile : ITransmissionControllerDataProvider
        {
            readonly string file;

            public StatusFile(string file)
            {
                this.file = file;
            }

            public void LoadTransmissionControllerStatus(TransmissionController controller)
            {
                if (!File.Exists(file))
                    return;
                string[] ids = File.ReadAllText(file).Split(' ');
                controller.MaxPackageID = int.Parse(ids[0]);
                controller.AckReceivedID = int.Parse(ids[1]);
                controller.AckProcessedID = int.Parse(ids[2]);
                controller.ReceivedID = int.Parse(ids[3]);
                controller.ProcessedID = int.Parse(ids[4]);
            }

            public void PersistTransmissionControllerStatus(TransmissionController controller, bool ignoreMaxPackageID)
            {
                File.WriteAllText(file, string.Join(" ", controller.MaxPackageID, controller.AckReceivedID, controller.AckProcessedID, controller.ReceivedID, controller.ProcessedID));
            }

            public int PersistPackageAndUpdateTransmissionController(int controllerID, Package package) { throw new NotSupportedException(); }
            public List<Package> GetPackages(int controllerID, int startSequenceID, int endSequenceID, int maxBytes) { throw new NotSupportedException(); }
            public TransmissionControllerDTO GetTransmissionControllerStatus(int controllerID) { throw new NotSupportedException(); }
            public TransmissionControllerDTO GetTransmissionControllerStatusWithExclusiveLock(int controllerID) { throw new NotSupportedException(); }
            public void SetTransmissionControllerStatus(int controllerID, TransmissionControllerDTO dto) { throw new NotSupportedException(); }
            public void PurgePackages(int controllerID, int startSequence) { throw new NotSupportedException(); }
            public void UpdatePackageSequences(int controllerID, int offset) { throw new NotSupportedException(); }
            public void RepairDataIntegrityIssuesIfNecessary(int controllerID) { throw new NotSupportedException(); }
            public int GetBacklogSizeInMb(int controllerID) { throw new NotSupportedException(); }
            public int PurgeOldestPackages(int controllerID, int sizePercentageOfPackagesToDelete) { throw new NotSupportedException(); }
            public DataSet GetBacklogStatistics() { throw new NotSupportedException(); }
        }
    }
}
