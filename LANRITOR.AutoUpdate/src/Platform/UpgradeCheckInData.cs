using System;
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate.Platform
{
    /// <summary>
    /// Check-in sent when asking for product upgrade packages rather than component updates.
    /// </summary>
    [DataContract]
    public class UpgradeCheckInData : UpdateCheckInData
    {
        /// <summary>
        /// Parameterless constructor kept so the type can be created without arguments.
        /// </summary>
        public UpgradeCheckInData()
        {
        }

        /// <summary>
        /// Contains the product from the running upgrade service
        /// e.g (Service Center, Cloud Care etc)
        /// </summary>
        [DataMember]
        public ProductType RequestedProduct { get; set; }

        /// <summary>
        /// Contains the version of the CloudCare product.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Version CurrentCCVersion { get; set; }
    }
}
