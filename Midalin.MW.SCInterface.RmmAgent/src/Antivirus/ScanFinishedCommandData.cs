/*
 * Carries the outcome of one finished antivirus scan as serializable command data: device and scan
 * GUIDs, event time, scan type and final state ids, counters and a list of threat records.
 */
using System;
using System.Collections.Generic;
using LANRITOR.Communication.Commands;

namespace Midalin.MW.SCInterface.RmmAgent.Antivirus
{
    [Serializable]
    public class ScanFinishedCommandData : CommandData
    {
        public ScanFinishedCommandData()
        {
            // Starts scan_result as an empty list, so threats can be added without a null check,
            // though the public setter can still replace it with null.
            scan_result = new List<ThreatCommandData>();
        }

        public Guid DeviceGuid { get; set; }
        public Guid ScanGuid { get; set; }
        public long event_time { get; set; }
        public int scan_type_id { get; set; }
        public int finished_scan_state_id { get; set; }
        /// <summary>
        /// Nullable fields from here on let a message leave a value unset, distinct from zero.
        /// </summary>
        public int? scan_id { get; set; }
        public string username { get; set; }
        public long? start_time { get; set; }
        public long? end_time { get; set; }
        public int? count_scanned { get; set; }
        public int? count_found_threats { get; set; }
        public int? count_healed_threats { get; set; }
        public int? count_actions { get; set; }
        public List<ThreatCommandData> scan_result { get; set; }
    }
}
