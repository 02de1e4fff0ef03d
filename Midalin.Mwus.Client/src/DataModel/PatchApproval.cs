/*
 * A settable record tying a patch GUID and revision number to a target group GUID, with an integer
 * action, optional deadline and deletion flag.
 */
using System;

namespace Midalin.Mwus.Client.DataModel
{
    public class PatchApproval
    {
        public Guid PatchGuid { get; set; }
        public int RevisionNumber { get; set; }
        public Guid TargetGroupGuid { get; set; }
        public int Action { get; set; }
        public DateTime? Deadline { get; set; }
        public bool IsDeleted { get; set; }
    }
}
