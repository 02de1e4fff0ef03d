/*
 * Extension methods on HttpClient that send an IHttpRequest or a URL as GET, PUT, POST or DELETE.
 * For PUT and POST the body is request.Data wrapped as UTF-8 string content labelled
 * application/json or application/xml, or an object serialized by PostAsJsonAsync. Each verb has
 * an async form and a blocking form that waits on the task's Result. Relative URLs resolve against
 * the client's BaseAddress.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http.Formatting;
using Midalin.MW.Business.RestApiClientBase.Providers.HttpRequest;

namespace Midalin.MW.Business.RestApiClientBase.Extensions
{
    public static class HttpExtensions
    {
        public static async Task<HttpResponseMessage> PostJsonAsync(this HttpClient client, IHttpRequest request)
        {
            // Data is sent as given without serializing or checking it, so it must already be JSON
            // text.
            return await client.PostAsync(request.Url, new StringContent(request.Data, Encoding.UTF8, "application/json"));
        }
        public static HttpResponseMessage PostJson(this HttpClient client, IHttpRequest request)
        {
            // Result blocks the calling thread until the response arrives, and failures surface
            // wrapped in an AggregateException rather than as the original exception.
            return client.PostAsync(request.Url, new StringContent(request.Data, Encoding.UTF8, "application/json")).Result;
        }
        public static HttpResponseMessage PutJson(this HttpClient client, IHttpRequest request)
        {
            return client.PutAsync(request.Url, new StringContent(request.Data, Encoding.UTF8, "application/json")).Result;
        }
        public static async Task<HttpResponseMessage> PutJsonAsync(this HttpClient client, IHttpRequest request)
        {
            return await client.PutAsync(request.Url, new StringContent(request.Data, Encoding.UTF8, "application/json"));
        }
        public static async Task<HttpResponseMessage> PostXmlAsync(this HttpClient client, IHttpRequest request)
        {
            return await client.PostAsync(request.Url, new StringContent(request.Data, Encoding.UTF8, "application/xml"));
        }
        public static HttpResponseMessage PostXml(this HttpClient client, IHttpRequest request)
        {
            return client.PostAsync(request.Url, new StringContent(request.Data, Encoding.UTF8, "application/xml")).Result;
        }
        public static HttpResponseMessage PutXml(this HttpClient client, IHttpRequest request)
        {
            return client.PutAsync(request.Url, new StringContent(request.Data, Encoding.UTF8, "application/xml")).Result;
        }
        public static async Task<HttpResponseMessage> PutXmlAsync(this HttpClient client, IHttpRequest request)
        {
            return await client.PutAsync(request.Url, new StringContent(request.Data, Encoding.UTF8, "application/xml"));
        }
        /// <summary>
        /// Only request.Url is used here and in Get; Data is not sent for DELETE or GET.
        /// </summary>
        public static HttpResponseMessage Delete(this HttpClient client, IHttpRequest request)
        {
            return client.DeleteAsync(request.Url).Result;
        }
        public static HttpResponseMessage Get(this HttpClient client, IHttpRequest request)
        {
            return client.GetAsync(request.Url).Result;
        }

        /// <summary>
        /// posts a JSON string
        /// </summary>
        /// <param name="client">the clientobject</param>
        /// <param name="url">url to post to</param>
        /// <param name="data">the object to post </param>
        /// <returns>http response message object</returns>
        public static async Task<HttpResponseMessage> PostJsonAsync(this HttpClient client,
            string url, object data)
        {
            // Unlike the IHttpRequest overloads, this serializes the object itself with the
            // formatting library's JSON formatter.
            return await client.PostAsJsonAsync(url, data);
        }
        public static HttpResponseMessage PostJson(this HttpClient client,
            string url, object data)
        {
            return client.PostAsJsonAsync(url, data).Result;
        }
        /// <summary>
        /// Blocking GET by plain URL string, for callers without an IHttpRequest.
        /// </summary>
        public static HttpResponseMessage Get(this HttpClient client, string url)
        {
            return client.GetAsync(url).Result;
        }
    }
}
