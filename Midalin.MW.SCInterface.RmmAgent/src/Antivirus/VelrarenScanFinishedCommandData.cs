/*
 * Serializable CommandData payload reporting a finished antivirus scan for one device, made of two
 * Guid identifiers plus scan metrics. Every metric is a nullable number or a string, so a field
 * missing from the report stays null instead of reading as zero.
 */
using System;
using LANRITOR.Communication.Commands;

namespace Midalin.MW.SCInterface.RmmAgent.Antivirus
{
    [Serializable]
    public class VelrarenScanFinishedCommandData : CommandData
    {
        public Guid DeviceGuid { get; set; }
        public Guid ScanGuid { get; set; }
        public long? data { get; set; }
        public int? error_code { get; set; }
        public int? errors_count { get; set; }
        public long? event_time { get; set; }
        public int? files { get; set; }
        public int? folders { get; set; }
        public int? infections { get; set; }
        public int? run_time { get; set; }
        public string scan_id { get; set; }
        public string scan_type { get; set; }
        public long? started { get; set; }
        public VelrarenScanFinishedCommandData() : base() { }
    }
}
