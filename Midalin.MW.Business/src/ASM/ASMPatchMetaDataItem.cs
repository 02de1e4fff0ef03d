/*
 * Holds one patch's identifier, bulletin id, severity and security-patch flag as a plain settable
 * data record.
 */
using System;

namespace Midalin.MW.Business.ASM
{
    public class ASMPatchMetaDataItem
    {
        public Guid PatchUID { get; set; }
        public string BulletinId { get; set; }
        public PatchSeverityType Severity { get; set; }
        public bool IsSecuritypatch { get; set; }
    }
}
