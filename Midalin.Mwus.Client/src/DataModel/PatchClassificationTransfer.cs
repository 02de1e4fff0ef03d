/*
 * A settable record for one patch classification: its GUID, title, release notes, arrival date and
 * description, with no behavior.
 */
using System;

namespace Midalin.Mwus.Client.DataModel
{
    public class PatchClassificationTransfer
    {
        public Guid PatchClassificationGuid { get; set; }
        public string Title { get; set; }
        public string ReleaseNotes { get; set; }
        public DateTime ArrivalDate { get; set; }
        public string Description { get; set; }
    }
}
