/*
 * Provides shared request building and error translation for the services. A derived service
 * stores its client and path prefix here, calls CreateRequest to get a JSON request whose resource
 * is the prefix plus a sub-path, executes the request itself and then passes the response to
 * CheckError. CheckError returns only for a completed response that has no error exception and a
 * 2XX status. Anything else becomes one of the Mwus exception types, chosen first by transport or
 * parse failure, then by HTTP status, then by the X-MwusWebApiError header.
 */
using Midalin.Mwus.Client.CustomJsonSerializer;
using Midalin.Mwus.Client.Exceptions;
using RestSharp;
using System;
using System.Linq;
using System.Net;
using System.Xml;

namespace Midalin.Mwus.Client.Services
{
    /// <summary>
    /// The type parameter is named IRestClient and hides RestSharp's interface inside this class,
    /// so the constraint spells out RestSharp.IRestClient to refer to the real one.
    /// </summary>
    public class ServiceBase<IRestClient>
        where IRestClient : RestSharp.IRestClient
    {
        protected IRestClient Client { get; private set; }
        /// <summary>
        /// A path prefix such as api/v1/devices, relative to the client's own base URL; it is empty
        /// by default.
        /// </summary>
        protected string BaseUrl { get; private set; }

        public ServiceBase(IRestClient client, string baseUrl = "")
        {
            Client = client;
            BaseUrl = baseUrl;
        }

        protected IRestRequest CreateRequest(string uri, Method method)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri argument is null");
            }

            // A slash is added only to a non-empty sub-path: "all" with prefix api/v1/devices
            // gives api/v1/devices/all, while "" leaves the prefix unchanged.
            if (!string.IsNullOrEmpty(uri) && !uri.StartsWith("/"))
            {
                uri = "/" + uri;
            }

            // Each request uses the shared Newtonsoft serializer for its body, matching the
            // handlers that RestClientBase registers for responses.
            return new RestRequest(BaseUrl + uri, method)
            {
                JsonSerializer = NewtonsoftJsonSerializer.Default
                ,RequestFormat = DataFormat.Json
            };
        }

        protected virtual void CheckError(IRestResponse response, string errorMessage)
        {
            // Transport and parse errors are checked before the status code, because a request
            // that failed this way may have no meaningful status.
            if (response.ErrorException != null)
            {
                if (response.ErrorException is XmlException)
                {
                    // Almost certainly due to a service call that is blocked (ex. /configstore OUTSIDE of the current environment)
                    // When the service is blocked, it probably returns an HTML page with some
                    // javascript that is interpreted as HTML/XML and fails with an XmlException.
                    throw new MwusCommunicationException(response.StatusDescription);
                }
                else if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    //Execution failed. Could be timeout, transport level error etc..
                    throw new MwusCommunicationException($"Request was not completed: ResponseStatus: {response.ResponseStatus}", response.ErrorException);
                }
                else
                {
                    //Some other general error. RestSharp fails to deserialiez response.
                    throw new MwusCommunicationException(errorMessage, response.ErrorException);
                }
            }

            //Just go on if we got an HTTP 2XX status
            if (!IsHttpSuccess(response.StatusCode))
            {
                // Only two statuses are handled here directly; every other non-2XX code goes to
                // MapApplicationErrorsToExceptions, which throws in every case, so CheckError
                // never returns for them.
                switch (response.StatusCode)
                {
                    case HttpStatusCode.ServiceUnavailable:
                        throw new MwusCommunicationException(response.StatusDescription);

                    case HttpStatusCode.Unauthorized:
                        throw new MwusAuthorizationException(response.StatusCode, WebApiError.UnauthorizedAccess, response.StatusDescription);

                    default:
                        MapApplicationErrorsToExceptions(response);
                        break;
                }
            }
        }

        private static bool IsHttpSuccess(HttpStatusCode httpStatusCode)
        {
            // Integer division keeps only the status class: 204 / 100 is 2 and passes, while 304 /
            // 100 is 3 and fails.
            var http2 = (int)HttpStatusCode.OK / 100; //2XX are Success - Http 200 OK is the standard return for success
            var statusClass = (int)httpStatusCode / 100;
            return statusClass == http2;
        }

        private static void MapApplicationErrorsToExceptions(IRestResponse response)
        {
            // X-MwusWebApiError needs to be checked in non-SUCCESS responses
            // If found, MWUSWebApiErrorArgs needs to be checked
            var xWebApiErrorHeader = response.Headers.FirstOrDefault(p => p.Name == "X-MwusWebApiError");
            string strWebApiError = xWebApiErrorHeader?.Value.ToString();
            // A missing header leaves the string null, so TryParse fails and the code becomes
            // Unknown, as it does for any name not in WebApiError.
            if (!Enum.TryParse(strWebApiError, out WebApiError webApiError))
            {
                webApiError = WebApiError.Unknown;
            }

            if (webApiError != WebApiError.Unknown)
            //MWUS implements these application error codes 
            {
                var xMwusWebApiErrorArgHeader = response.Headers.FirstOrDefault(p => p.Name == "X-MwusWebApiErrorArg");
                // A missing argument header becomes an empty string, which ParseGuid turns into
                // Guid.Empty for the exceptions that carry a GUID.
                string webApiErrorArg = xMwusWebApiErrorArgHeader?.Value.ToString() ?? "";
                // Codes without a case here, and Unknown, fall through to the generic
                // MwusApplicationException below, which still carries the status and the code.
                switch (webApiError)
                {
                    case WebApiError.TenantNotFound:
                        throw new TenantNotFoundException(response.StatusCode, webApiError, ParseGuid(webApiErrorArg));

                    case WebApiError.TenantAlreadyExist:
                        throw new TenantAlreadyExistsException(response.StatusCode, webApiError, ParseGuid(webApiErrorArg));

                    case WebApiError.UndefinedServiceConfigParam:
                        throw new InvalidOrMissingServiceParamException(response.StatusCode, webApiError, webApiErrorArg);

                    case WebApiError.UndefinedTenantConfigParam:
                        throw new InvalidOrMissingTenantParamException(response.StatusCode, webApiError, webApiErrorArg);

                    case WebApiError.TargetGroupAlreadyExist:
                        throw new TargetGroupAlreadyExistsException(response.StatusCode, webApiError, webApiErrorArg);

                    case WebApiError.TargetGroupNotFound:
                        throw new TargetGroupNotFoundException(response.StatusCode, webApiError, webApiErrorArg);

                    case WebApiError.DeviceNotFound:
                        throw new DeviceNotFoundException(response.StatusCode, webApiError, ParseGuid(webApiErrorArg));

                    case WebApiError.DssSyncProcessCurrentlyRunning:
                        throw new DssSyncProcessRunningException(response.StatusCode, webApiError);

                    case WebApiError.MissingMetadata:
                        throw new MissingMetadataException(response.StatusCode, webApiError);

                    case WebApiError.MetadataNotReady:
                        throw new MetadataNotReadyException(response.StatusCode, webApiError);
                }
            }

            //Default error message
            throw new MwusApplicationException(response.StatusCode, webApiError, response.StatusDescription);
        }

        /// <summary>
        /// Any parse failure, including an empty argument, yields Guid.Empty instead of an
        /// exception, so the application exception being built is still the one thrown.
        /// </summary>
        private static Guid ParseGuid(string strGuid)
        {
            try
            {
                return Guid.Parse(strGuid);
            }
            catch (Exception)
            {
                return Guid.Empty;
            }
        }
    }
}
