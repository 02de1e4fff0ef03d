/*
 * Storage contract for a transmission controller's state and its queued packages, keyed by
 * controller ID. Implementations save and load controller status, store a package while updating
 * the controller, read package sequence ranges with a byte limit, purge or renumber sequences, and
 * report backlog size and statistics.
 */
using System.Collections.Generic;
using System.Data;
using LANRITOR.DataAccess.Sql.Communication;

namespace LANRITOR.Communication.Core
{
    public interface ITransmissionControllerDataProvider
    {
        void PersistTransmissionControllerStatus(TransmissionController controller, bool ignoreMaxPackageID);

        int PersistPackageAndUpdateTransmissionController(int controllerID, Package package);

        List<Package> GetPackages(int controllerID, int startSequenceID, int endSequenceID, int maxBytes);

        void LoadTransmissionControllerStatus(TransmissionController controller);

        TransmissionControllerDTO GetTransmissionControllerStatus(int controllerID);

        /// <summary>
        /// Reads status under an exclusive lock, unlike GetTransmissionControllerStatus.
        /// </summary>
        TransmissionControllerDTO GetTransmissionControllerStatusWithExclusiveLock(int controllerID);

        void SetTransmissionControllerStatus(int controllerID, TransmissionControllerDTO dto);

        void PurgePackages(int controllerID, int startSequence);

        void UpdatePackageSequences(int controllerID, int offset);

        void RepairDataIntegrityIssuesIfNecessary(int controllerID);

        int GetBacklogSizeInMb(int controllerID);

        int PurgeOldestPackages(int controllerID, int sizePercentageOfPackagesToDelete);

        DataSet GetBacklogStatistics();
    }
}
