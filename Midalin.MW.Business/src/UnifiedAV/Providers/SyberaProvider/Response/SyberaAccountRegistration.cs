/*
 * Enumerates proxy authentication schemes and proxy connection kinds, each starting at zero.
 */
using Midalin.MW.Business.UnifiedAV.Enums;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
    public enum ProxyAuthType
    {
        NoAuth = 0,
        Plain,
        Ntlm
    }

    public enum ProxyType
    {
        Direct = 0,
        Http,
        SocksV4Proxy
    }
}
