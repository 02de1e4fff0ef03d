/*
 * Describes a per-site discovery rule as a serializable set of a rule type, device role category,
 * network role and OS family lists, plus a printer flag.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    [Serializable]
    public class SiteCustomDiscoveryRule
    {
        public int SiteID { get; set; }
        public SiteCustomDiscoveryRuleType AutoRuleType { get; set; }
        public List<DeviceRoleCategory> DeviceRoleCategories { get; set; }
        public List<NetworkRole> NetworkRoles { get; set; }
        public List<OperatingSystemFamily> OSFamilies { get; set; }
        public bool IsPrinter { get; set; }

        /// <summary>
        /// Starts every list empty rather than null, so callers can add to them right away; the
        /// public setters can still replace them.
        /// </summary>
        public SiteCustomDiscoveryRule()
        {
            DeviceRoleCategories = new List<DeviceRoleCategory>();
            NetworkRoles = new List<NetworkRole>();
            OSFamilies = new List<OperatingSystemFamily>();
        }
    }
}
