using System;
using System.Net;
using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    /// <summary>
    /// Used to represent a single IP Address
    /// </summary>
    [Serializable]
    [DataContract]
    public class IpAddressSingle : Subnet, IIpAddressSingle
    {
        /// <summary>
        /// The IP Address
        /// </summary>
        [DataMember]
        public IPAddress IpAddress { get; set; }

        /// <summary>
        /// A type indication for this subnet type
        /// </summary>
        public override string Type
        {
            // This string is the type tag for a single address, alongside "Range" and "Subnet".
            get { return "Single"; }
        }

        /// <summary>
        /// Gets the amount of addresses in the subnet
        /// </summary>
        /// <returns>The count</returns>
        public override long GetIpAddressCount()
        {
            // A single address always counts as exactly one address to scan, whatever IpAddress
            // holds.
            return 1;
        }
    }
}
