/*
 * Data contract describing one network card on a device, with its addressing, DHCP and status
 * details; it is marked both Serializable and DataContract, so only DataMember properties travel
 * over data contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class NetworkCardAssetV2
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
        /// Nullable flags and dates in this class let null mean no value was supplied, kept apart
        /// from false or a real time.
        /// </summary>
        [DataMember]
        public bool? DHCP { get; set; }

        [DataMember]
        public int CardIndex { get; set; }

        /// <summary>
        /// IPSubnet, IPAddress and DefaultIPGateway hold strings rather than IPAddress objects, so
        /// nothing here checks their format, and each list may be null, empty or hold several
        /// entries.
        /// </summary>
        [DataMember]
        public List<string> IPSubnet { get; set; }

        [DataMember]
        public List<string> IPAddress { get; set; }

        [DataMember]
        public List<string> DefaultIPGateway { get; set; }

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

        [DataMember]
        public DateTime? TimeOfLastReset { get; set; }

        [DataMember]
        public DateTime? DHCPLeaseExpires { get; set; }

        [DataMember]
        public DateTime? DHCPLeaseObtained { get; set; }

        [DataMember]
        public int SkippedUpdateCount { get; set; }

        /// <summary>
        /// Updated is a non-nullable DateTime, so an unset value serializes as DateTime.MinValue
        /// rather than null.
        /// </summary>
        [DataMember]
        public DateTime Updated { get; set; }
    }
}
