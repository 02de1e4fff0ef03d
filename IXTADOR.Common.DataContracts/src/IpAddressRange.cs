using System;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    /// <summary>
    /// Used to represent a range of IP Addresses with a start and end
    /// </summary>
    [Serializable]
    [DataContract]
    public class IpAddressRange : Subnet, IIpAddressRange
    {
        /// <summary>
        /// The starting IP Address of the range of IP Addresses
        /// </summary>
        [DataMember]
        public IPAddress StartIpAddress { get; set; }

        /// <summary>
        /// The ending IP Address of the range of IP Addresses
        /// </summary>
        [DataMember]
        public IPAddress EndIpAddress { get; set; }

        /// <summary>
        /// Simple function to convert an IP Address to int. This allows ranges to be set and compared.
        /// </summary>
        /// <param name="ipAddress"> IP Address to convert </param>
        /// <returns> int representing IP Address </returns>
        private static uint ConvertToInt(IPAddress ipAddress)
        {
            return ipAddress.ToString().Split('.').Aggregate((uint)0, (current, octet) => (current << 8) ^ System.Convert.ToUInt32(octet));
        }

        /// <summary>
        /// Returns true if the the range contains the supplied IP Address
        /// </summary>
        /// <param name="ipAddress">IP Address to check</param>
        /// <returns>bool indicator</returns>
        public bool Contains(IPAddress ipAddress)
        {
            // Both ends are inclusive. The check assumes StartIpAddress is not above EndIpAddress;
            // a reversed range contains nothing.
            return ConvertToInt(ipAddress) >= ConvertToInt(StartIpAddress) &&
                   ConvertToInt(ipAddress) <= ConvertToInt(EndIpAddress);
        }

        /// <summary>
        /// A type indication for this subnet type
        /// </summary>
        public override string Type
        {
            // This string is the type tag for a range, alongside "Single" and "Subnet" in the
            // sibling contracts.
            get { return "Range"; }
        }

        /// <summary>
        /// Gets the amount of addresses in the subnet
        /// </summary>
        /// <returns>The count</returns>
        public override long GetIpAddressCount()
        {
            // The count is worked out by the base class from the two stored ends, so it tracks any
            // later edits to them.
            return GetIpAddressCountForRange(StartIpAddress, EndIpAddress);
        }
    }
}
