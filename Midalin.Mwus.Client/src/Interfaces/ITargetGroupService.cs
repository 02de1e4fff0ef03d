using Midalin.Mwus.Client.DataModel;
using System;
using System.Collections.Generic;

namespace Midalin.Mwus.Client.Interfaces
{
    /// <summary>
    /// Company device groups for which approvals can be assigned
    /// </summary>
    public interface ITargetGroupService
    {
        /// <summary>
        /// Create new target group.
        /// </summary>
        /// <param name="targetGroupName"></param>
        /// <param name="targetGroupGuid"></param>
        TargetGroup AddTargetGroup(string targetGroupName, Guid? targetGroupGuid);

        /// <summary>
        /// Delete given target group.
        /// </summary>
        /// <param name="targetGroupGuid"></param>
        void DeleteTargetGroup(Guid targetGroupGuid);

        /// <summary>
        /// Get provided target group by Guid.
        /// </summary>
        /// <param name="targetGroupGuid"></param>
        /// <returns></returns>
        TargetGroup GetTargetGroup(Guid targetGroupGuid);
        

        /// <summary>
        /// Get all target groups defined for current tenant.
        /// </summary>
        /// <returns></returns>
        List<TargetGroup> GetTargetGroups();

        /// <summary>
        /// Get predefined target groups.
        /// </summary>
        /// <returns>List of predefined target groups: always available target group + sub tenant target group</returns>
        List<TargetGroup> GetPredefinedTargetGroups();
    }
}
