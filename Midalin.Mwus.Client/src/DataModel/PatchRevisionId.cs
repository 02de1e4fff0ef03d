/*
 * Identifies one patch revision by GUID and number, together with its release date.
 */
using System;

namespace Midalin.Mwus.Client.DataModel
{
    public class PatchRevisionId
    {
        public Guid PatchGuid { get; set; }
        public int RevisionNumber { get; set; }
        public DateTime ReleaseDate { get; set; }
    }
}
