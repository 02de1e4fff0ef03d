/*
 * Entity for one device's antivirus agent: its version, numeric state and reason code, last
 * contact time, and policy and seeding flags. It also carries navigation collections of its
 * services and queued actions, and a link to its device record. The constructor starts both
 * collections as empty HashSets, so a new agent can take services and actions without null checks.
 * ToString gives a one-line summary for logs.
 */
namespace Midalin.MW.OM.DataAccess.Antivirus
{
    using System;
    using System.Collections.Generic;
    using LANRITOR.Common.VelrarenServices.Enums;
    
    public class VelrarenAgent
    {
        public VelrarenAgent()
        {
            this.VelrarenAgentService = new HashSet<VelrarenAgentService>();
            this.VelrarenAgentAction = new HashSet<VelrarenAgentAction>();
        }
    
        public int DeviceID { get; set; }
        public System.Guid DeviceGuid { get; set; }
        public string Version { get; set; }
        public int State { get; set; }
        public int ReasonCode { get; set; }
        public Nullable<System.DateTime> LastContact { get; set; }
        public bool IsPolicyAssignedInSybera { get; set; }
        /// <summary>
        /// If out-of-band vps seeding (full scan every definitions update) needs to take place.
        /// </summary>
        public bool RequiresSeeding { get; set; }
    
        public virtual ICollection<VelrarenAgentService> VelrarenAgentService { get; set; }
        public virtual ICollection<VelrarenAgentAction> VelrarenAgentAction { get; set; }
        public virtual VelrarenAgentDevice VelrarenAgentDevice { get; set; }

        public override string ToString()
        {
            // ReasonCode is printed under the label Status, and a null LastContact prints as empty
            // parentheses.
            return String.Format(
                "DeviceID({0}) Guid({1}) LastContact({2}) State({3}), Status({4}), Version({5})",
                this.DeviceID, this.DeviceGuid, this.LastContact, this.State, this.ReasonCode, this.Version);
        }
    }
}
