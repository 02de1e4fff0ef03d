using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LANRITOR.Communication.Core;
using LANRITOR.DataAccess.Sql.Communication;

namespace Midalin.MW.OM.DataAccess.Communication
{
    /// <summary>
    /// The site's store of a transmission controller (the MWData tables CommunicationController and
    /// CommunicationPackage), through the generic package and controller providers.
    /// </summary>
    public class SqlGenericTransmissionControllerDataProvider : ITransmissionControllerDataProvider
    {
        private readonly SqlGenericPackageProvider packages = new SqlGenericPackageProvider();
        private readonly SqlGenericTransmissionControllerProvider controllers = new SqlGenericTransmissionControllerProvider();

        public void PersistTransmissionControllerStatus(TransmissionController controller, bool ignoreMaxPackageID)
        {
            controllers.InsertOrUpdate(new TransmissionControllerDTO
            {
                CommunicationControllerID = controller.ControllerID,
                MaxPackageID = controller.MaxPackageID,
                AckProcessedID = controller.AckProcessedID,
                AckReceivedID = controller.AckReceivedID,
                ProcessedID = controller.ProcessedID,
                ReceivedID = controller.ReceivedID
            }, ignoreMaxPackageID);
        }

        public int PersistPackageAndUpdateTransmissionController(int controllerID, Package package)
        {
            return packages.InsertPackageAndUpdateTranssmissionController(new PackageDTO
            {
                CommunicationControllerID = controllerID,
                ReferenceID = package.ReferenceID,
                Data = package.Data
            });
        }

        public List<Package> GetPackages(int controllerID, int startSequenceID, int endSequenceID, int maxBytes)
        {
            List<Package> result = new List<Package>();
            foreach (PackageDTO dto in packages.GetPackages(controllerID, startSequenceID, endSequenceID, maxBytes))
                result.Add(new Package(dto.SequenceID, dto.ReferenceID, dto.Data));
            return result;
        }

        public void LoadTransmissionControllerStatus(TransmissionController controller)
        {
            TransmissionControllerDTO dto = controllers.GetTransmissionController(controller.ControllerID);
            if (dto != null)
            {
                controller.MaxPackageID = dto.MaxPackageID;
                controller.AckProcessedID = dto.AckProcessedID;
                controller.AckReceivedID = dto.AckReceivedID;
                controller.ProcessedID = dto.ProcessedID;
                controller.ReceivedID = dto.ReceivedID;
            }
        }

        public TransmissionControllerDTO GetTransmissionControllerStatus(int controllerID)
        {
            return controllers.GetTransmissionController(controllerID);
        }

        public TransmissionControllerDTO GetTransmissionControllerStatusWithExclusiveLock(int controllerID)
        {
            return controllers.GetTransmissionControllerWithExclusiveLock(controllerID);
        }

        public void SetTransmissionControllerStatus(int controllerID, TransmissionControllerDTO dto)
        {
            dto.CommunicationControllerID = controllerID;
            controllers.InsertOrUpdate(dto, false);
        }

        /// <summary>
        /// Drops every package up to and including the given sequence, the last one the peer has
        /// processed.
        /// </summary>
        public void PurgePackages(int controllerID, int startSequence)
        {
            packages.DeletePackagesInRange(controllerID, int.MinValue, startSequence);
        }

        public void UpdatePackageSequences(int controllerID, int offset)
        {
            packages.UpdateAllSequenceNumbers(controllerID, offset);
        }

        /// <summary>
        /// A stored package numbered above MaxPackageID would get its number handed out again;
        /// the counter is raised to the highest stored number.
        /// </summary>
        public void RepairDataIntegrityIssuesIfNecessary(int controllerID)
        {
            TransmissionControllerDTO dto = controllers.GetTransmissionController(controllerID);
            object highest = SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery(
                "SELECT MAX(SequenceID) FROM CommunicationPackage WHERE CommunicationControllerID = @controllerID",
                new SqlParameter("@controllerID", controllerID)));
            if (dto != null && highest != null && highest != DBNull.Value && Convert.ToInt32(highest) > dto.MaxPackageID)
            {
                dto.MaxPackageID = Convert.ToInt32(highest);
                controllers.InsertOrUpdate(dto, false);
            }
        }

        public int GetBacklogSizeInMb(int controllerID)
        {
            object bytes = SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery(
                "SELECT SUM(DataLength) FROM CommunicationPackage WHERE CommunicationControllerID = @controllerID",
                new SqlParameter("@controllerID", controllerID)));
            return bytes == null || bytes == DBNull.Value ? 0 : (int)(Convert.ToInt64(bytes) / (1024 * 1024));
        }

        /// <summary>
        /// Deletes the oldest packages that together hold the given share of the backlog's bytes
        /// (at least one package) and returns how many went.
        /// </summary>
        public int PurgeOldestPackages(int controllerID, int sizePercentageOfPackagesToDelete)
        {
            DataSet lengths = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(
                "SELECT SequenceID, DataLength FROM CommunicationPackage WHERE CommunicationControllerID = @controllerID ORDER BY SequenceID",
                new SqlParameter("@controllerID", controllerID)));
            DataRowCollection rows = lengths.Tables[0].Rows;
            long total = 0;
            foreach (DataRow row in rows)
                total += Convert.ToInt64(row["DataLength"]);
            long toDelete = total * sizePercentageOfPackagesToDelete / 100;

            int count = 0;
            long deleted = 0;
            while (count < rows.Count && (count == 0 || deleted + Convert.ToInt64(rows[count]["DataLength"]) <= toDelete))
            {
                deleted += Convert.ToInt64(rows[count]["DataLength"]);
                count++;
            }
            if (count > 0)
                packages.DeletePackagesInRange(controllerID, int.MinValue, Convert.ToInt32(rows[count - 1]["SequenceID"]));
            return count;
        }

        public DataSet GetBacklogStatistics()
        {
            return SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(
                "SELECT CommunicationControllerID, COUNT(*) AS Packages, SUM(DataLength) AS Bytes FROM CommunicationPackage GROUP BY CommunicationControllerID"));
        }
    }
}
