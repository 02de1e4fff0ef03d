/*
 * Describes one threat found in a scan, as an element of the scan result list; every property is
 * optional, as the ids and times are nullable.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Antivirus
{
    [Serializable]
    public class ThreatCommandData
    {
        /// <summary>
        /// The constructor sets nothing, so every property starts null.
        /// </summary>
        public ThreatCommandData()
        {

        }

        public string threat_description { get; set; }
        public string object_name { get; set; }
        public string orig_object_name { get; set; }
        public int? threat_object_type_id { get; set; }
        public int? threat_severity_id { get; set; }
        public int? threat_state { get; set; }
        public int? threat_type_id { get; set; }
        public long? detection_time { get; set; }
        public int? process_id { get; set; }
        public int? threat_source_id { get; set; }
    }
}
