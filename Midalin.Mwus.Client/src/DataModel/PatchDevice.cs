/*
 * Links a device GUID to a target group GUID, with sync and status-report times that stay null
 * until set.
 */
using System;

namespace Midalin.Mwus.Client.DataModel
{
    public class PatchDevice
    {
        public Guid DeviceGuid { get; set; }
        public Guid TargetGroupGuid { get; set; }
        public DateTime? LastSyncTime { get; set; }
        public DateTime? LastReportedStatusTime { get; set; }
    }
}
