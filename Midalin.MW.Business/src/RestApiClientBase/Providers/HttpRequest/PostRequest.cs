/*
 * POST request descriptor; HttpProvider sends Data as a UTF-8 JSON body to Url.
 */
using Midalin.MW.Business.RestApiClientBase.Enums;

namespace Midalin.MW.Business.RestApiClientBase.Providers.HttpRequest
{
    public class PostRequest : IHttpRequest
    {
        public string Url { get; set; }
        public string Data { get; set; }

        public HttpMethodType Method => HttpMethodType.POST;
    }
}
