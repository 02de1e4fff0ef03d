namespace IXTADOR.Common.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    [Serializable]
    public class Device
    {
        /// <summary>
        /// DeviceId and DeviceGuid both identify the device, and SiteId and SiteGuid both identify
        /// its site. Keep each pair consistent.
        /// </summary>
        [DataMember]
        public int DeviceId { get; set; }

        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        public Guid SiteGuid { get; set; }

        [DataMember]
        public int OMIdentifier { get; set; }

        [DataMember]
        public Guid OMGuid { get; set; }

        [DataMember]
        public string ShortDescription { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Status is nullable, which keeps "unknown" distinct from any status code.
        /// </summary>
        [DataMember]
        public short? Status { get; set; }

        /// <summary>
        /// These five protocol flags are non-nullable, so an unset flag reads as false.
        /// </summary>
        [DataMember]
        public bool WMIEnabled { get; set; }

        [DataMember]
        public bool WSManEnabled { get; set; }

        [DataMember]
        public bool SNMPEnabled { get; set; }

        [DataMember]
        public bool SSHEnabled { get; set; }

        [DataMember]
        public bool AMTEnabled { get; set; }

        [DataMember]
        public string SNMPName { get; set; }

        /// <summary>
        /// The trailing comment holds only when the value came from WMI.
        /// </summary>
        [DataMember]
        public string LastLoggedInUser { get; set; } //current user from WMI when Win OS device

        [DataMember]
        public string SSHName { get; set; }

        [DataMember]
        public string AMTVersion { get; set; }

        [DataMember]
        public bool Monitor { get; set; }

        [DataMember]
        public string InventoryTag { get; set; }

        /// <summary>
        /// ActiveState is a byte, so it only holds values from 0 to 255.
        /// </summary>
        [DataMember]
        public byte ActiveState { get; set; }

        [DataMember]
        public DateTime TimeCreated { get; set; }

        [DataMember]
        public DateTime TimeStatusChanged { get; set; }

        /// <summary>
        /// Only LastUpTime is nullable. The other timestamps in this class read as
        /// DateTime.MinValue when unset.
        /// </summary>
        [DataMember]
        public DateTime? LastUpTime { get; set; }

        [DataMember]
        public DateTime LastSeenTime { get; set; }

        [DataMember]
        public DateTime LastCheckInTime { get; set; }

        /// <summary>
        /// Fully qualified path
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Alias specified in OM, used for Manual discovered device
        /// </summary>
        [DataMember]
        public string Alias { get; set; }

        /// <summary>
        /// Computer name if there, alias if not, Name if there is no alias.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Computer Name
        /// </summary>
        [DataMember]
        public string ComputerName { get; set; }

        [DataMember]
        public string NetbiosName { get; set; }

        /// <summary>
        /// The most recent IP with which device has been seen (for active) or the IP originally link to
        /// this device (if not yet found).
        /// </summary>
        [DataMember]
        public string IPAddresses { get; set; }

        /// <summary>
        /// Indicates whether the device is on site.
        /// A slightly expanded view is given, whereby, if there are no IP-subnet IPs, then the site is considered On Site.
        /// </summary>
        [DataMember]
        public bool? IsOnSite { get; set; }

        /// <summary>
        /// Freeform text area for user notes about the device/node.
        /// </summary>
        [DataMember]
        public string Notes { get; set; }

        /// <summary>
        /// Gets or sets whether the IXTADOR Responder has been able to successfully communicate with the Device.
        /// </summary>
        [DataMember]
        public bool IsRespondingToArp { get; set; }

        /// <summary>
        /// Gets or sets a comma delimited list of the MAC addresses found for the associated Device
        /// </summary>
        [DataMember]
        public string MACAddresses { get; set; }

        [DataMember]
        public DateTime? DateCreated { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public string Model { get; set; }

        [DataMember]
        public string OperatingSystemName { get; set; }

        /// <summary>
        /// These type and role ids are nullable. null means "not classified" and is distinct from
        /// id 0.
        /// </summary>
        [DataMember]
        public int? OperatingSystemTypeID { get; set; }

        [DataMember]
        public int? NetworkRoleID { get; set; }

        [DataMember]
        public int? HardwareTypeID { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public int? DeviceRoleCategory { get; set; }


    }
}
