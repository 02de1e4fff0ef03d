/*
 * Lists VPN connection states; the default value 0 is NotConnected, not NotDefined.
 */
namespace IXTADOR.Common.Common
{
    public enum VpnStatus
    {
        NotConnected = 0, 
        Connected = 1,
        NotDefined = 2,
    }
}
