using System;

namespace Midalin.Mwus.Client.DataModel
{
    /// <summary>
    /// Header data of a target group.
    /// </summary>
    public class TargetGroup
    {
        /// <summary>
        /// The GUID identifying the tenant this target group belongs to.
        /// </summary>
        public Guid TenantGuid { get; set; }

        /// <summary>
        /// The target group's GUID.
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// The target group's user defined name.
        /// </summary>
        public string Name { get; set; }
    }
}
