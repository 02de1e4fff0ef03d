/*
 * Base class for REST clients. A subclass supplies the server base URI, and the protected handlers
 * send an IHttpRequest to it and return either the response or its body as a string. Each call
 * builds a fresh HttpClient over GetHandler, which adds a client certificate and a server
 * certificate check when Secure is set and both certificate settings are filled. A non-success
 * status and any other exception both become HttpProviderException. Only a status failure carries
 * the response. An unknown request method returns null without sending anything.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Midalin.MW.Business.RestApiClientBase.Enums;
using Midalin.MW.Business.RestApiClientBase.Extensions;
using Midalin.MW.Business.RestApiClientBase.Providers.HttpRequest;
using System.Net;

namespace Midalin.MW.Business.RestApiClientBase.Providers
{
    /// <summary>
    /// HttpResponseMessage holds the response for status failures and is null when the request
    /// itself threw.
    /// </summary>
    [Serializable]
    public class HttpProviderException : Exception
    {
        public HttpResponseMessage HttpResponseMessage { get; set; }

        public HttpProviderException(string errorMessage, HttpResponseMessage response) : base(errorMessage)
        {
            this.HttpResponseMessage = response;
        }

        public HttpProviderException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    public abstract class HttpProvider
    {
        private Uri serverUri;

        /// <summary>
        /// Built by CreateServerBaseUri on first access and cached for the instance's lifetime, so
        /// later changes to the subclass's settings do not alter it.
        /// </summary>
        private Uri ServerUri
        {
            get
            {
                if (serverUri == null)
                    serverUri = CreateServerBaseUri();

                return serverUri;
            }
        }

        public static string BaseApiPath { get; set; } = String.Empty;

        public string CertPath { get; set; }
        public string CertPass { get; set; }
        /// <summary>
        /// Turns on the client certificate only when CertPath and CertPass are also both non-empty.
        /// </summary>
        public bool Secure { get; set; }

        protected abstract Uri CreateServerBaseUri();
        
        /// <summary>
        /// Blocking wrapper that returns the response body as text. The body can be read after the
        /// client is disposed because HttpClient buffers response content by default.
        /// </summary>
        protected string HandleRequest(IHttpRequest request)
        {
            var content = HandleRequestForResponse(request);
            return content.Content.ReadAsStringAsync().Result;
        }

        protected async Task<string> HandleRequestAsync(IHttpRequest request)
        {
            HttpResponseMessage content = await HandleRequestForResponseAsync(request);
            return await content.Content.ReadAsStringAsync();
        }

        protected HttpResponseMessage HandleRequestForResponse(IHttpRequest request)
        {
            try
            {
                using(HttpClient client = GetHttpClient())
                {
                    // Request URLs are resolved relative to this base by standard URI rules, so a
                    // base without a trailing slash loses its last path segment.
                    client.BaseAddress = ServerUri;

                    //Add additional parameters
                    client.DefaultRequestHeaders.Add("X-correlation-id", Guid.NewGuid().ToString());
                    // Each call gets a fresh correlation ID and a JSON Accept header. Both live
                    // only on this client, which is disposed after the request.
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                    HttpResponseMessage result = null;

                    // PUT and POST send Data as JSON, while GET and DELETE send only the URL.
                    switch(request.Method)
                    {
                        case HttpMethodType.GET:
                            result = client.Get(request);
                            break;
                        case HttpMethodType.PUT:
                            result = client.PutJson(request);
                            break;
                        case HttpMethodType.POST:
                            result = client.PostJson(request);
                            break;
                        case HttpMethodType.DELETE:
                            result = client.Delete(request);
                            break;
                        default:
                            // Nothing is sent, and the using block still disposes the client.
                            return null;
                    }

                    if (result != null)
                    {
                        if (!result.IsSuccessStatusCode)
                        {
                            // The message records the full URL, the status, the response body and
                            // the request body. The response object also travels with the
                            // exception for callers that inspect it.
                            throw new HttpProviderException($"Was a UnSuccessStatusCode while trying to {request.Method} to the HandleRequest - Request Url - {ServerUri}{request.Url} - Request Method - {request.Method} - Status code - {result.StatusCode}, Response Body - {result.Content.ReadAsStringAsync().Result}, Request Body - {request.Data}", result);
                        }
                    }

                    return result;
                };
            }
            catch(HttpProviderException)
            {
                // Rethrows status failures unchanged so that the general catch below does not wrap
                // them a second time.
                throw;
            }
            catch(Exception ex)
            {
                // Any other failure, such as a transport error or an AggregateException from a
                // blocking call, is wrapped with a null response. The original exception's text is
                // kept in the message.
                throw new HttpProviderException($"HandleRequestForResponse in HttpProvider threw an exception : - exception: {ex} - HandlerData: Request Url - {ServerUri}{request.Url} - Request Method - {request.Method} - RequestContent - {request.Data}", null);
            }
        }

        /// <summary>
        /// Async counterpart that awaits the same verbs. It adds no correlation ID or Accept
        /// header, and its status-failure message leaves out the request body.
        /// </summary>
        protected async Task<HttpResponseMessage> HandleRequestForResponseAsync(IHttpRequest request)
        {
            try
            {
                using(HttpClient client = GetHttpClient())
                {
                    client.BaseAddress = ServerUri;

                    HttpResponseMessage result = null;

                    switch(request.Method)
                    {
                        case HttpMethodType.GET:
                            result = await client.GetAsync(request.Url);
                            break;
                        case HttpMethodType.PUT:
                            result = await client.PutJsonAsync(request);
                            break;
                        case HttpMethodType.POST:
                            result = await client.PostJsonAsync(request);
                            break;
                        case HttpMethodType.DELETE:
                            result = await client.DeleteAsync(request.Url);
                            break;
                        default:
                            return null;
                    }

                    if (result != null)
                    {
                        if (!result.IsSuccessStatusCode)
                        {
                            throw new HttpProviderException($"Was a UnSuccessStatusCode while triyng to {request.Method} to the HandleRequest - Request Url - {ServerUri} {request.Url} - Request Method - {request.Method} - Status code - {result.StatusCode}, Body - {await result.Content.ReadAsStringAsync()}", result);
                        }
                    }

                    return result;
                };
            }
            catch(HttpProviderException)
            {
                throw;
            }
            catch(Exception ex)
            {
                throw new HttpProviderException($"HandleRequestForResponseAsync in HttpProvider threw an exception : - exception: {ex} - HandlerData: Request Url - {ServerUri} {request.Url} - Request Method - {request.Method} - RequestContent - {request.Data}", null);
            }
        }

        private static string UrlGetBasicError()
        {
            return "error";
        }

        protected virtual HttpClient GetHttpClient()
        {
            return new HttpClient(GetHandler());
        }

        protected WebRequestHandler GetHandler()
        {
            var webRequestHandler = new WebRequestHandler();

            // Example: with Secure true and an empty CertPass this block is skipped, giving a
            // plain handler with default certificate validation and no client certificate.
            if (!(string.IsNullOrEmpty(CertPath) || string.IsNullOrEmpty(CertPass)) && Secure)
            {
                // Ensure CLR is configured to use latest enabled version of TLS
                ServicePointManager.Expect100Continue = true;
                // ServicePointManager settings are process-wide, so they affect
                // ServicePointManager-based connections across the process, not just this handler.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                X509Certificate2Collection clientCertificates = new X509Certificate2Collection();
                // Loads the certificates from the file at CertPath using CertPass and keeps their
                // private keys in the current user's key store.
                clientCertificates.Import(this.CertPath, this.CertPass, X509KeyStorageFlags.UserKeySet);

                // Make sure the client certificate is sent to the server
                // for client authentication.
                webRequestHandler.ClientCertificates.AddRange(clientCertificates);

                // Set ServerCertificateValidationCallback to a custom
                // deletegate in order to perform custom server validation.
                webRequestHandler.ServerCertificateValidationCallback = ValidateServerCertificate;
            }
            return webRequestHandler;
        }

        /// <summary>
        /// Accepts the server certificate only when no SSL policy errors were reported. A name
        /// mismatch, a chain error or a missing certificate rejects the connection.
        /// </summary>
        private bool ValidateServerCertificate(
            Object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            return false;
        }
    }
}
