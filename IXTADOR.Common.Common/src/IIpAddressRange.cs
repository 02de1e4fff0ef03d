/*
 * Describes a subnet given by a start and end address, with a test for whether one address falls
 * inside it.
 */
using System.Net;

namespace IXTADOR.Common.Common
{
    public interface IIpAddressRange : ISubnet
    {
        #region Instance Properties
        IPAddress StartIpAddress { get; set; }
        IPAddress EndIpAddress { get; set; }
        #endregion

        #region Methods

        bool Contains(IPAddress ipAddress);

        #endregion
    }
}
