/*
 * Describes a subnet as an address and a mask, convertible to a range or a prefix length.
 */
using System.Net;

namespace IXTADOR.Common.Common
{
    public interface IIpAddressSubnetMask : ISubnet
    {
        IPAddress IpAddress { get; set; }
        IPAddress Mask { get; set; }
        IIpAddressRange GetRange();
        int GetCIDR();
    }
}
