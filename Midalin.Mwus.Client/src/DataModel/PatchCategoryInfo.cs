/*
 * Pairs a category GUID with its title; the two-argument constructor sets both at once, while the
 * empty one leaves them at Guid.Empty and null.
 */
using System;

namespace Midalin.Mwus.Client.DataModel
{
    public class PatchCategoryInfo
    {
        public Guid PatchCategoryGuid { get; set; }
        public string PatchCategoryTitle { get; set; }

        public PatchCategoryInfo()
        { }

        public PatchCategoryInfo(Guid guid, string title)
        {
            PatchCategoryGuid = guid;
            PatchCategoryTitle = title;
        }
    }
}
