using System;
using System.Collections.Generic;
using Midalin.Mwus.Client.DataModel;

namespace Midalin.Mwus.Client.Interfaces
{
    public interface IMetadataService
    {
        /// <summary>
        /// Get list of supported patch classifications
        /// </summary>
        List<PatchClassificationTransfer> GetPatchClassifications();

        /// <summary>
        /// Get list of supported patch categories
        /// </summary>
        List<PatchCategoryTransfer> GetPatchCategories();

        /// <summary>
        /// Get list of supported patch languages
        /// </summary>
        List<string> GetSupportedPatchLanguages();

        /// <summary>
        /// Get list of changed patch Guids or all existing
        /// </summary>
        /// <param name="anchorDate">Return changed Guids since</param>
        /// <param name="newAnchor">New anchor date for next request</param>
        /// <remarks>anchorDate can be null to get all Guids</remarks>
        List<Guid> GetPatchGuids(DateTime? anchorDate, out DateTime newAnchor);

        /// <summary>
        /// Get list of patches with provided Guids
        /// </summary>
        /// <param name="guids"></param>
        List<PatchTransfer> GetPatches(List<Guid> guids);
    }
}
