using System;
using System.Net;
using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    /// <summary>
    /// Used to represent a Subnet mask
    /// </summary>
    [Serializable]
    [DataContract]
    public class IpAddressSubnetMask : Subnet, IIpAddressSubnetMask
    {
        /// <summary>
        /// The IP Address
        /// </summary>
        [DataMember]
        public IPAddress IpAddress { get; set; }

        /// <summary>
        /// The subnet mask i.e. 255.255.255.0
        /// </summary>
        [DataMember]
        public IPAddress Mask { get; set; }

        /// <summary>
        /// Method to return a range from the ip address and subnet mask
        /// </summary>
        /// <returns> IP Address Range </returns>
        public IIpAddressRange GetRange()
        {
            // A /32 mask maps to the address itself. Without this case the +1 and -1 adjustments
            // below would produce an empty or inverted range.
            if (Mask.Equals(IPAddress.Parse("255.255.255.255")))
            {
                return new IpAddressRange { StartIpAddress = IpAddress, EndIpAddress = IpAddress };
            }

            // Indexes four bytes, so IpAddress and Mask must both be IPv4; an IPv6 address yields
            // sixteen bytes.
            var ipBytes = IpAddress.GetAddressBytes();
            var ip1 = Convert.ToUInt16(ipBytes[0]);
            var ip2 = Convert.ToUInt16(ipBytes[1]);
            var ip3 = Convert.ToUInt16(ipBytes[2]);
            var ip4 = Convert.ToUInt16(ipBytes[3]);

            var maskBytes = Mask.GetAddressBytes();
            var mask1 = Convert.ToUInt16(maskBytes[0]);
            var mask2 = Convert.ToUInt16(maskBytes[1]);
            var mask3 = Convert.ToUInt16(maskBytes[2]);
            var mask4 = Convert.ToUInt16(maskBytes[3]);

            int rangeStart1 = ip1 & 255 & (mask1 & 255);
            int rangeStart2 = ip2 & 255 & (mask2 & 255);
            int rangeStart3 = ip3 & 255 & (mask3 & 255);
            int rangeStart4 = ip4 & 255 & (mask4 & 255);

            int rangeEnd1 = (ip1 & 255) | (~mask1 & 255);
            int rangeEnd2 = (ip2 & 255) | (~mask2 & 255);
            int rangeEnd3 = (ip3 & 255) | (~mask3 & 255);
            int rangeEnd4 = (ip4 & 255) | (~mask4 & 255);

            // A /31 mask has no network or broadcast address, so both addresses are usable.
            var adjust = Mask.Equals(IPAddress.Parse("255.255.255.254")) ? 0 : 1;

            var range = new IpAddressRange
            {
                StartIpAddress = IPAddress.Parse(string.Format("{0}.{1}.{2}.{3}", rangeStart1, rangeStart2, rangeStart3, rangeStart4 + adjust)),
                EndIpAddress = IPAddress.Parse(string.Format("{0}.{1}.{2}.{3}", rangeEnd1, rangeEnd2, rangeEnd3, rangeEnd4 - adjust))
            };

            return range;
        }

        /// <summary>
        /// Method to get the RFC CIDR standard
        /// </summary>
        public int GetCIDR()
        {
            int cidr = 0;
            foreach (var maskOctetRaw in Mask.GetAddressBytes())
            {
                int maskOctet = Convert.ToInt32(maskOctetRaw);
                int c = 256;
                while (c > 1)
                {
                    c /= 2;
                    int newByte = maskOctet - c;
                    // Stops at the first zero bit in an octet. Ones that come after it within that
                    // octet are not counted.
                    if (newByte <= -1)
                    {
                        break;
                    }

                    cidr++;
                    maskOctet = newByte;
                }
            }

            return cidr;
        }

        /// <summary>
        /// A type indication for this subnet type
        /// </summary>
        public override string Type
        {
            get { return "Subnet"; }
        }

        /// <summary>
        /// Gets the amount of addresses in the subnet
        /// </summary>
        /// <returns>The count</returns>
        public override long GetIpAddressCount()
        {
            // The count comes from the usable range, so it excludes the network and broadcast
            // addresses, except for a /31 mask where both addresses are usable.
            var range = GetRange();
            return GetIpAddressCountForRange(range.StartIpAddress, range.EndIpAddress);
        }
    }
}
