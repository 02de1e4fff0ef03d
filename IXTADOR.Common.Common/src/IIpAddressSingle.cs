/*
 * Describes a subnet made of one address on top of the shared subnet contract.
 */
using System.Net;

namespace IXTADOR.Common.Common
{
    public interface IIpAddressSingle : ISubnet
    {
        IPAddress IpAddress { get; set; }
    }
}
