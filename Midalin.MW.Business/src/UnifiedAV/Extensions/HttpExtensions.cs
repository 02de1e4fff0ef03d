/*
 * Adds JSON and XML post and put, delete and get helpers to HttpClient. IHttpRequest supplies the
 * URL, and for post and put the string body, sent as UTF-8 with the matching content type. Each
 * synchronous variant reads Result on the same call its async variant awaits, so it blocks the
 * calling thread until the response arrives.
 */
using Midalin.MW.Business.UnifiedAV.InternalObjects;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Midalin.MW.Business.UnifiedAV.Extensions
{
    public static class HttpExtensions
    {
        #region Public Methods

        public static async Task<HttpResponseMessage> PostJsonAsync(this HttpClient client, IHttpRequest request)
        {
            // The body is sent as-is: request.Data must already be serialized JSON, and only the
            // Content-Type header is set.
            return await client.PostAsync(request.Url, new StringContent(request.Data, Encoding.UTF8, "application/json"));
        }

        public static HttpResponseMessage PostJson(this HttpClient client, IHttpRequest request)
        {
            // Reading Result blocks until the response arrives. A failed request surfaces as an
            // AggregateException, not as the inner exception.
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
            // Same as the JSON variants except for the application/xml media type. request.Data
            // must already be XML text.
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
        /// Sends no body. Only request.Url is used.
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
        /// Unlike the IHttpRequest overloads, the object is serialized to JSON by PostAsJsonAsync,
        /// not passed in as a prepared string.
        /// </summary>
        public static async Task<HttpResponseMessage> PostJsonAsync(this HttpClient client, string url, object data)
        {
            return await client.PostAsJsonAsync(url, data);
        }

        public static HttpResponseMessage PostJson(this HttpClient client, string url, object data)
        {
            return client.PostAsJsonAsync(url, data).Result;
        }

        public static HttpResponseMessage Get(this HttpClient client, string url)
        {
            return client.GetAsync(url).Result;
        }
        #endregion

    }
}
