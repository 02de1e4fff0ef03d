/*
 * Describes an HTTP request with a settable URL and body and a read-only method.
 */
using Midalin.MW.Business.UnifiedAV.Enums;
using Midalin.MW.Business.UnifiedAV.InternalObjects;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request
{
    public interface ISyberaRequest:IHttpRequest
    {
        string Url { get; set; }
        string Data { get; set; }
        HttpMethodType Method { get; }
    }
}
