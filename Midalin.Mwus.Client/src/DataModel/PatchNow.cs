/*
 * Pairs a device GUID with a patch GUID and revision number, stamped with a creation time.
 */
using System;

namespace Midalin.Mwus.Client.DataModel
{
    public class PatchNow
    {
        public Guid DeviceGuid { get; set; }
        public Guid PatchGuid { get; set; }
        public int RevisionNumber { get; set; }
        public DateTime DateCreated { get; set; }
    }
}
