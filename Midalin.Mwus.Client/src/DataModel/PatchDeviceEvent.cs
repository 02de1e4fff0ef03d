/*
 * Records one event for a device and a patch revision: device and update GUIDs, revision number,
 * event ID, change time and a long row ID.
 */
using System;

namespace Midalin.Mwus.Client.DataModel
{
    public class PatchDeviceEvent
    {
        public Guid DeviceGuid { get; set; }
        public Guid UpdateGuid { get; set; }
        public int RevisionNumber { get; set; }
        public int EventID { get; set; }
        public DateTime LastChangeTime { get; set; }
        public long RowID { get; set; }
    }
}
