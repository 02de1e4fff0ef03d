/*
 * Carries one network adapter of a device as a data contract, with its addresses, DHCP state and
 * driver details. Every member is a [DataMember] sent under its property name.
 */
namespace IXTADOR.Common.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an IXTADOR network card data contract
    /// </summary>
    [DataContract]
    [Serializable]
    public class NetworkCardAsset
    {
        [DataMember]
        public int DeviceId { get; set; }

        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public Guid AssetGuid { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string MACAddress { get; set; }

        /// <summary>
        /// A nullable bool has three states: true, false, or null when the DHCP setting was not
        /// reported.
        /// </summary>
        [DataMember]
        public bool? DHCP { get; set; }

        /// <summary>
        /// Plain int, so an unset index is sent as 0 and cannot be told apart from a real index of
        /// 0.
        /// </summary>
        [DataMember]
        public int CardIndex { get; set; }

        [DataMember]
        public string IPSubnet { get; set; }

        /// <summary>
        /// IPSubnet, IPAddress and DefaultIPGateway are single strings; any formatting, or any list
        /// of several addresses, is left to the code that fills them.
        /// </summary>
        [DataMember]
        public string IPAddress { get; set; }

        [DataMember]
        public string DefaultIPGateway { get; set; }

        [DataMember]
        public string AdapterType { get; set; }

        [DataMember]
        public double? Speed { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public string NetworkConnectionID { get; set; }

        [DataMember]
        public int? NetworkConnectionStatus { get; set; }

        [DataMember]
        public string ncDeviceID { get; set; }

        [DataMember]
        public string DHCPServer { get; set; }

        [DataMember]
        public bool? PowerManagementSupported { get; set; }

        [DataMember]
        public bool? WINSEnableLMHostsLookup { get; set; }

        [DataMember]
        public bool? DNSEnabledForWINSResolution { get; set; }

        /// <summary>
        /// These three timestamps are nullable, so an adapter without a reset or a DHCP lease can
        /// send null.
        /// </summary>
        [DataMember]
        public DateTime? TimeOfLastReset { get; set; }

        [DataMember]
        public DateTime? DHCPLeaseExpires { get; set; }

        [DataMember]
        public DateTime? DHCPLeaseObtained { get; set; }

        [DataMember]
        public int SkippedUpdateCount { get; set; }

        [DataMember]
        public DateTime Updated { get; set; }
    }
}
