/*
 * A settable record for one patch category: identity, title, type, release notes, update and
 * subcategory flags, display order, description and arrival date. The parent is optional, given by
 * a nullable GUID plus its title, and RootPatchCategories holds GUID and title pairs as
 * PatchCategoryInfo.
 */
using System;
using System.Collections.Generic;

namespace Midalin.Mwus.Client.DataModel
{
    public class PatchCategoryTransfer
    {
        public Guid PatchCategoryGuid { get; set; }
        public string Title { get; set; }
        public PatchCategoryType PatchCategoryType { get; set; }
        public string ReleaseNotes { get; set; }
        public bool ProhibitsUpdates { get; set; }
        public bool ProhibitsSubcategories { get; set; }
        public int DisplayOrder { get; set; }
        public string Description { get; set; }
        public DateTime ArrivalDate { get; set; }
        public Guid? ParentCategoryGuid { get; set; }
        public string ParentCategoryTitle { get; set; }
        public List<PatchCategoryInfo> RootPatchCategories { get; set; }
    }
}
