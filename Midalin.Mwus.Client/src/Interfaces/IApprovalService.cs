using System;
using System.Collections.Generic;
using Midalin.Mwus.Client.DataModel;

namespace Midalin.Mwus.Client.Interfaces
{
    public interface IApprovalService
    {
        /// <summary>
        /// Get approvals for specific patch revision
        /// </summary>
        /// <param name="patchGuid"></param>
        /// <param name="revisionNumber"></param>
        /// <returns></returns>
        List<PatchApproval> GetApprovals(Guid patchGuid, int revisionNumber);

        /// <summary>
        /// Create or update existing approval for given patch revision and include/do not include patch revision on device patch list
        /// </summary>
        /// <param name="patchApprovals"></param>
        void AddOrUpdateApprovals(List<PatchApproval> patchApprovals);

        /// <summary>
        /// Declines the patches to be excluded from devices.
        /// </summary>
        /// <param name="patchGuids">The patchGuids.</param>
        void DeclinePatches(List<Guid> patchGuids);

        /// <summary>
        /// Patches declined after enabling patch matrix.
        /// </summary>
        List<PatchNow> GetPatchNows();

        /// <summary>
        /// If enabled, the patch applicability will be syncronised asynchronously,
        /// if disabled declined patches will be excluded from devices applicable patch list
        /// </summary>
        /// <param name="patchNows"></param>
        void UpdatePatchNows(List<PatchNow> patchNows);

    }
}
