/*
 * Extends the Sybera provider contract with an AuthToken string that callers can both read and
 * replace.
 */
using Midalin.MW.Business.RestApiClientBase.Providers.HttpRequest;
using Midalin.MW.Business.UnifiedAV.Enums;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider
{
    public interface ISyberaAuthProvider: ISyberaProvider
    {
        string AuthToken { get; set; }
    }
}
