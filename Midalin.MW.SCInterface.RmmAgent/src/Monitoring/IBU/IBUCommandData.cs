/*
 * Bundles one backup run's outcome for a device into a serializable record and wraps it in a
 * command payload, which is either built empty with the record assigned later or given the record
 * at construction.
 */
using System;
using LANRITOR.Communication.Commands;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.IBU
{
    [Serializable]
    public class IbuBackupResultDTO
    {
        public Guid DeviceGuid { get; set; }
        public int BackupSetTempalteID { get; set; }
        public String BackupSetName { get; set; }
        public DateTime StartTime { get; set; }
        /// <summary>
        /// FinishTime and the transfer counters are nullable, so a run still lacking these values
        /// can be reported, while StartTime must always hold a value.
        /// </summary>
        public DateTime? FinishTime { get; set; }
        public String Status { get; set; }
        public String Style { get; set; }
        public UInt64? BytesUplouded { get; set; }
        public UInt32? ItemsTransferred { get; set; }
        public UInt32? Errors { get; set; }
        public UInt32? Warnings { get; set; }
        public String BillingUsage { get; set; }
    }

    [Serializable]
    public class IbuBackupCommandData : CommandData
    {
        public IbuBackupResultDTO BackupResult { get; set; }

        public IbuBackupCommandData()
            : base()
        { }

        public IbuBackupCommandData(IbuBackupResultDTO backupData)
            : base()
        {
            BackupResult = backupData;
        }
    }
}
