/*
 * Talks to a remote management API for accounts, settings, devices, task templates and a
 * per-device virus-chest store. Each public method checks its ids and builds a relative path with
 * a static Url* helper. It wraps that path in a GET, POST, PUT or DELETE request object and passes
 * it to SyberaHandleRequest or SyberaHandleRequestAsync, then returns the string body raw or
 * deserialized. Both transports build a fresh HttpClient per call through GetHttpClient and
 * GetHandler and set its base address to ServerUri. The server address, client certificate and
 * secure flag are read lazily from the injected IUavConfigDataProvider and cached in instance
 * fields, so nothing is loaded until the first request.
 */
using Midalin.MW.Business.DataProvider.Additoinal;
using Midalin.MW.Business.DataProvider.UAV;
using Midalin.MW.Business.Properties;
using Midalin.MW.Business.ProvisionServiceClient;
using Midalin.MW.Business.UnifiedAV.Enums;
using Midalin.MW.Business.UnifiedAV.Extensions;
using Midalin.MW.Business.UnifiedAV.InternalObjects;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request.Model;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response;
using LANRITOR.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider
{
    /// <summary>
    /// Client for the SYBERA management API. Each operation has a sync and an async form that share
    /// URL builders. A blank id gives null or false without any call. An HTTP failure throws
    /// instead of returning null.
    /// </summary>
    public class SyberaProvider : ISyberaProvider
    {
        /// <summary>
        /// Injected source of every configuration value this class reads: AvmUrl, AvmCertPath,
        /// AvmCertPass and AvmSecure. It is protected so subclasses reach the same source.
        /// </summary>
        protected IUavConfigDataProvider uavConfigDataProvider;
        /// <summary>
        /// Backing cache for ServerUri. It stays null until the first request, then is reused for
        /// the life of the instance, so a later change to AvmUrl is not seen by an existing
        /// provider.
        /// </summary>
        private Uri serverUri;
        /// <summary>
        /// Backing caches for CertPath and CertPass. A null or empty value counts as not loaded, so
        /// the config is asked again on each access until it gives a non-empty string.
        /// </summary>
        private string certPath;
        private string certPass;
        /// <summary>
        /// Tri-state cache for Secure: null means not yet read. Once read, the value is kept, false
        /// included, so AvmSecure is looked up only once per instance.
        /// </summary>
        private bool? secure = null;

        /// <summary>
        /// Prefix put before every path built here. It is static, so a value set through the
        /// protected setter applies to every instance and subclass in the process. With the default
        /// empty string, a path such as accounts/7/devices is resolved directly against ServerUri.
        /// </summary>
        protected static string BaseApiPath { get; set; } = string.Empty;

        /// <summary>
        /// Assign and unassign share one shape and differ only in the last segment; both are used
        /// with a POST whose body is the serialized device list.
        /// </summary>
        private static string UrlGetAssignDevice(string settingId) => $"{BaseApiPath}settings/{settingId}/assign";
        private static string UrlGetUnAssignDevice(string settingId) => $"{BaseApiPath}settings/{settingId}/unassign";

        /// <summary>
        /// The body returned for this path is read by GetAllDevices as a bare JSON array.
        /// </summary>
        private static string UrlGetAllDevice(string syberaAccountId) => $"{BaseApiPath}accounts/{syberaAccountId}/devices";

        /// <summary>
        /// Device path used for the status PUT. It carries no deviceIdType query, unlike
        /// UrlDeviceByAgentUuid.
        /// </summary>
        private static string UrlPutDevice(string syberaAccountId, string agentUuid) => $"{ BaseApiPath}accounts/{syberaAccountId}/devices/{agentUuid}";

        /// <summary>
        /// Interpolating an enum writes its member name, so account A1 and agent U9 give
        /// accounts/A1/devices/U9?deviceIdType=AGENT_UUID, naming in the query which kind of id the
        /// path holds.
        /// </summary>
        private static string UrlDeviceByAgentUuid(string syberaAccountId, string agentUuid) =>
            $"{ BaseApiPath}accounts/{syberaAccountId}/devices/{agentUuid}?deviceIdType={SyberaAssignType.AGENT_UUID}";

        public SyberaAccountDevices GetAllDevices(string syberaAccountId)
        {
            if (string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return null;
            }

            // The transport throws on any non-success status, so reaching the next check means a
            // success response.
            var res = SyberaHandleRequest(new SyberaGetRequest() { Url = UrlGetAllDevice(syberaAccountId) });
            // An empty or whitespace body gives null rather than an empty container. A body of []
            // gives a container whose devices list is empty.
            if (!string.IsNullOrWhiteSpace(res))
            {
                // The payload is a bare array, so it is deserialized as a list and then placed in
                // the devices property of a new container, not parsed into the container directly.
                return new SyberaAccountDevices()
                {
                    devices = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SyberaDevicesItems>>(res)
                };
            }

            return null;
        }

        public async Task<SyberaAccountDevices> GetAllDevicesAsync(string syberaAccountId)
        {
            if (string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return null;
            }

            // Same flow as GetAllDevices on the awaited transport; a blank account id returns null
            // without any request.
            var res = await SyberaHandleRequestAsync(new SyberaGetRequest() { Url = UrlGetAllDevice(syberaAccountId) });
            if (!string.IsNullOrWhiteSpace(res))
            {
                return new SyberaAccountDevices()
                {
                    devices = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SyberaDevicesItems>>(res)
                };
            }

            return null;
        }

        public string AssignDeviceSetting(string syberaSettingId, SyberaSettingAssignDevice deviceData)
        {
            if (string.IsNullOrWhiteSpace(syberaSettingId))
            {
                return null;
            }
            // An empty devices list throws a plain Exception before any request, while a blank
            // setting id returns null, so the two kinds of bad input surface differently to
            // callers.
            if (!deviceData.devices.Any())
            {
                throw new Exception("The devices can not be empty");
            }

            // The whole SyberaSettingAssignDevice object is serialized as the POST body to the
            // setting's assign path.
            var res = SyberaHandleRequest(new SyberaPostRequest()
            {
                Url = UrlGetAssignDevice(syberaSettingId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(deviceData),
            });

            // Only an empty body maps to null. A whitespace body is not caught by IsNullOrEmpty
            // and is returned as it is, like any other raw body.
            if (string.IsNullOrEmpty(res))
            {
                return null;
            }

            return res;
        }

        public async Task<string> AssignDeviceSettingAsync(string syberaSettingId, SyberaSettingAssignDevice deviceData)
        {
            if (string.IsNullOrWhiteSpace(syberaSettingId))
            {
                return null;
            }
            if (!deviceData.devices.Any())
            {
                throw new Exception("The devices can not be empty");
            }

            string res = await SyberaHandleRequestAsync(new SyberaPostRequest()
            {
                Url = UrlGetAssignDevice(syberaSettingId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(deviceData),
            });

            // Same mapping as the sync form: empty body to null, anything else, whitespace
            // included, returned unchanged.
            return !string.IsNullOrEmpty(res) ? res : null;
        }

        public bool DeleteDevice(string syberaAccountId, string agentUuid)
        {
            if (string.IsNullOrWhiteSpace(syberaAccountId) || string.IsNullOrWhiteSpace(agentUuid))
            {
                return false;
            }

            // Targets the device through UrlDeviceByAgentUuid, so agentUuid must be an id of the
            // AGENT_UUID kind. The response body is read by the transport and then dropped.
            SyberaHandleRequest(new SyberaDeleteRequest()
            {
                Url = UrlDeviceByAgentUuid(syberaAccountId, agentUuid)
            });

            // Reached only when the transport did not throw, so true means the server answered
            // with a success status, not merely that a request was sent.
            return true;
        }

        /// <summary>
        /// Like DeleteDevice, blank ids return false without a call.
        /// </summary>
        public async Task<bool> DeleteDeviceAsync(string syberaAccountId, string agentUuid)
        {
            if (string.IsNullOrWhiteSpace(syberaAccountId) || string.IsNullOrWhiteSpace(agentUuid))
            {
                return false;
            }

            // The awaited body is ignored; only success or an exception matters, as in the sync
            // form.
            await SyberaHandleRequestAsync(new SyberaDeleteRequest()
            {
                Url = UrlDeviceByAgentUuid(syberaAccountId, agentUuid)
            });

            return true;
        }

        public bool UpdateDeviceStatus(string syberaAccountId, string agentUuid, bool enabled)
        {
            if (string.IsNullOrWhiteSpace(syberaAccountId) || string.IsNullOrWhiteSpace(agentUuid))
            {
                return false;
            }

            // A PUT to the device path whose body holds only the status field: enabled true gives
            // ENABLED and false gives DISABLED.
            SyberaHandleRequest(new SyberaPutRequest()
            {
                Url = UrlPutDevice(syberaAccountId, agentUuid),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(
                    new SyberaDeviceStatusUpdate()
                    {
                        status = enabled ? "ENABLED" : "DISABLED"
                    })
            });

            // As with DeleteDevice, true follows only a success status, because any other status
            // has already thrown.
            return true;
        }

        /// <summary>
        /// Like DeleteDeviceAsync, blank ids return false without a call.
        /// </summary>
        public async Task<bool> UpdateDeviceStatusAsync(string syberaAccountId, string agentUuid, bool enabled)
        {
            if (string.IsNullOrWhiteSpace(syberaAccountId) || string.IsNullOrWhiteSpace(agentUuid))
            {
                return false;
            }

            // Same PUT as UpdateDeviceStatus; the awaited body is discarded.
            await SyberaHandleRequestAsync(new SyberaPutRequest()
            {
                Url = UrlPutDevice(syberaAccountId, agentUuid),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(
                    new SyberaDeviceStatusUpdate()
                    {
                        status = enabled ? "ENABLED" : "DISABLED"
                    })
            });

            return true;
        }

        /// <summary>
        /// Obsolete without the error flag, so calls still compile with a warning. The method still
        /// posts to the unassign path with the same checks and result mapping as
        /// AssignDeviceSetting.
        /// </summary>
        [Obsolete]
        public string UnAssignDeviceSetting(string syberaSettingId, SyberaSettingAssignDevice deviceData)
        {
            if (string.IsNullOrWhiteSpace(syberaSettingId))
            {
                return null;
            }
            if (!deviceData.devices.Any())
            {
                throw new Exception("The devices can not be empty");
            }

            var res = SyberaHandleRequest(new SyberaPostRequest()
            {
                Url = UrlGetUnAssignDevice(syberaSettingId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(deviceData),
            });

            // Empty body maps to null; any other body, whitespace included, is returned raw.
            if (string.IsNullOrEmpty(res))
            {
                return null;
            }

            return res;
        }

        /// <summary>
        /// Async twin of UnAssignDeviceSetting, also obsolete with only a warning for callers.
        /// </summary>
        [Obsolete]
        public async Task<string> UnAssignDeviceSettingAsync(string syberaSettingId, SyberaSettingAssignDevice deviceData)
        {
            if (string.IsNullOrWhiteSpace(syberaSettingId))
            {
                return null;
            }
            if (!deviceData.devices.Any())
            {
                throw new Exception("The devices can not be empty");
            }

            string res = await SyberaHandleRequestAsync(new SyberaPostRequest()
            {
                Url = UrlGetUnAssignDevice(syberaSettingId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(deviceData),
            });

            return !string.IsNullOrEmpty(res) ? res : null;
        }

        private Uri ServerUri
        {
            get
            {
                if (serverUri == null)
                {
                    serverUri = CreateServerBaseUri();
                }

                return serverUri;
            }
        }

        /// <summary>
        /// The assignment inside the conditional stores the looked-up value, so once AvmCertPath
        /// yields a non-empty string it is not read again.
        /// </summary>
        private string CertPath =>
            (string.IsNullOrEmpty(certPath) ? certPath = uavConfigDataProvider.GetUavConfigValue("AvmCertPath") : certPath);

        /// <summary>
        /// Same caching rule for AvmCertPass: an empty result is looked up again on the next
        /// access.
        /// </summary>
        private string CertPass =>
            (string.IsNullOrEmpty(certPass) ? certPass = uavConfigDataProvider.GetUavConfigValue("AvmCertPass") : certPass);

        /// <summary>
        /// Reads AvmSecure with a default of false, stores it in secure and returns the stored
        /// value; every later access takes the cached branch.
        /// </summary>
        private bool Secure =>
            (!secure.HasValue ? (secure = uavConfigDataProvider.GetBoolValue("AvmSecure", false)).Value : secure.Value);

        /// <summary>
        /// Marker word that CreateSettings searches for inside a response body, together with '['
        /// and "exception", to spot an error payload.
        /// </summary>
        private static string UrlGetBasicError() => "error";

        /// <summary>
        /// Public and static, so any code can build the installer path from a SyberaInstallRequest
        /// without an instance. It depends only on BaseApiPath and the request's fields.
        /// </summary>
        public static string UrlGetAcountInstall(SyberaInstallRequest request)
        {
            // Example: with platform WIN and silent True, the query ends
            // "&platform=WIN&...&silent=True&brand=VELRAREN&origin=CloudCare". A bool formats as
            // "True" or "False". Values are not URL-escaped, so they must not contain '&' or '#'.
            return $"{BaseApiPath}accounts/{request.syberaAccountId}/installer?configuration={request.configEndpoint}&settingId={request.settingId}&platform={request.platform}" +
                $"&packageType={request.packageType}&installerType={request.installerType}&silent={request.silent}" +
                $"&brand=VELRAREN&origin=CloudCare";
        }

        /// <summary>
        /// Same installer path as UrlGetAcountInstall minus the settingId parameter. Platform,
        /// packageType, installerType, silent and the fixed brand and origin values are written the
        /// same way and are not URL-escaped.
        /// </summary>
        public static string UrlGetAcountInstallNoPolicy(SyberaInstallRequest request)
        {
            return $"{BaseApiPath}accounts/{request.syberaAccountId}/installer?configuration={request.configEndpoint}&platform={request.platform}" +
                $"&packageType={request.packageType}&installerType={request.installerType}&silent={request.silent}" +
                $"&brand=VELRAREN&origin=CloudCare";
        }

        /// <summary>
        /// Accounts collection path; RegisterAccount POSTs here to create an account.
        /// </summary>
        protected static string UrlGetRegisterAccount() => $"{BaseApiPath}accounts";

        /// <summary>
        /// An account's settings collection. A GET lists the settings, and UrlCreateSetting builds
        /// the same path for the POST that creates one.
        /// </summary>
        protected static string UrlGetAllSettingIdsForAccout(string syberaAccountId) =>
            $"{BaseApiPath}accounts/{syberaAccountId}/settings";

        /// <summary>
        /// Only stores the config source. Nothing is read until the first request touches ServerUri
        /// or GetHandler, so a missing or bad setting surfaces on the first call, not here.
        /// </summary>
        public SyberaProvider(IUavConfigDataProvider uavConfigDataProvider)
        {
            this.uavConfigDataProvider = uavConfigDataProvider;
        }

        /// <summary>
        /// The numeric partner id becomes its decimal string, so 1234 is registered under the name
        /// "1234" with origin ManagedWorkplace.
        /// </summary>
        public SyberaAccountSetting RegisterAccount(int partnerId)
        {
            return RegisterAccount(partnerId.ToString(), SyberaAccountOriginType.ManagedWorkplace);
        }

        /// <summary>
        /// Virtual so a subclass can replace account creation. Registration takes two requests:
        /// this POST, and then a GET of the new account's settings to fill in the setting id.
        /// </summary>
        public virtual SyberaAccountSetting RegisterAccount(string partnerId, SyberaAccountOriginType origin)
        {
            // The body carries partnerId as name and the enum member name of origin, for example
            // ManagedWorkplace.
            var res = SyberaHandleRequest(new SyberaPostRequest()
            {
                Url = UrlGetRegisterAccount(),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(
                    new SyberaAccountCreatModel()
                    {
                        name = partnerId,
                        origin = origin.ToString()
                    }),
            });

            if (!string.IsNullOrEmpty(res))
            {
                // When the parsed result is null, no settings lookup is made and the method
                // returns null.
                var syberaReturn = res.ConvertJSonToObject<SyberaAccountCreate>();
                if (syberaReturn != null)
                {
                    // sybera_account_id takes the new id, and id takes the id of the first setting
                    // listed for it. A blank settings body leaves id null. An HTTP error on that
                    // GET propagates even though the account POST has already succeeded.
                    return new SyberaAccountSetting()
                    {
                        sybera_account_id = syberaReturn.id,
                        id = GetSettingIdsForSyberaAccountId(syberaReturn.id)?.FirstOrDefault()?.id
                    };
                }
            }
            return null;
        }

        public async Task<SyberaAccountSetting> RegisterAccountAsync(int partnerId)
        {
            return await RegisterAccountAsync(partnerId.ToString(), SyberaAccountOriginType.ManagedWorkplace);
        }

        public virtual async Task<SyberaAccountSetting> RegisterAccountAsync(string partnerId, SyberaAccountOriginType origin)
        {
            // Both awaits in this method use ConfigureAwait(false), so its continuations do not
            // resume on the caller's synchronization context.
            var res = await SyberaHandleRequestAsync(new SyberaPostRequest()
            {
                Url = UrlGetRegisterAccount(),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(
                    new SyberaAccountCreatModel()
                    {
                        name = partnerId,
                        origin = origin.ToString()
                    }),
            }).ConfigureAwait(false);

            if (!string.IsNullOrEmpty(res))
            {
                var syberaReturn = res.ConvertJSonToObject<SyberaAccountCreate>();
                if (syberaReturn != null)
                {
                    // Same result shape as the sync form: the account id plus the first setting
                    // id, or a null setting id when the list is blank.
                    return new SyberaAccountSetting()
                    {
                        sybera_account_id = syberaReturn.id,
                        id = (await GetSettingIdsForSyberaAccountIdAsync(syberaReturn.id).ConfigureAwait(false))?.FirstOrDefault()?.id
                    };
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a SyberaInstallRequest without a services list, then overrides configEndpoint
        /// with config_param, EMBEDDED by default, and sends it through the ISyberaRequest
        /// overload, which supplies the verb and path.
        /// </summary>
        public SyberaInstall GetInstallUrl(
            string syberaAccountId,
            string settingsId,
            bool? isServer = null,
            bool full = true,
            string config_param = "EMBEDDED")
        {
            if (!string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return this.GetInstallUrl(new SyberaInstallRequest(syberaAccountId, isServer, settingsId, full, null)
                {
                    configEndpoint = config_param
                });
            }
            return null;
        }

        public SyberaInstall GetInstallUrl(
            string syberaAccountId,
            List<string> services,
            string settingsId,
            bool? isServer = null,
            bool full = true,
            string config_param = "EMBEDDED")
        {
            if (!string.IsNullOrWhiteSpace(syberaAccountId))
            {
                // Same as the overload above, except that the services list is passed into the
                // request constructor.
                return this.GetInstallUrl(new SyberaInstallRequest(syberaAccountId, isServer, settingsId, full, services)
                {
                    configEndpoint = config_param
                });
            }
            return null;
        }

        /// <summary>
        /// No config_param here, so configEndpoint keeps whatever default SyberaInstallRequest gives
        /// it.
        /// </summary>
        public async Task<SyberaInstall> GetInstallUrlAsync(
            string syberaAccountId,
            string settingsId,
            bool? isServer = null,
            bool full = true)
        {
            if (!string.IsNullOrWhiteSpace(syberaAccountId))
            {
                // Passes null for services, as the sync overload without a services list does.
                return await this.GetInstallUrlAsync(new SyberaInstallRequest(syberaAccountId, isServer, settingsId, full, null));
            }
            return null;
        }

        /// <summary>
        /// The request object carries its own URL and method, so any ISyberaRequest can be sent.
        /// </summary>
        public SyberaInstall GetInstallUrl(ISyberaRequest request)
        {
            var res = SyberaHandleRequest(request);

            // Only an empty body gives null; any other body, whitespace included, goes to the
            // deserializer as SyberaInstall.
            if (!string.IsNullOrEmpty(res))
            {
                return res.ConvertJSonToObject<SyberaInstall>();
            }

            return null;
        }

        public async Task<SyberaInstall> GetInstallUrlAsync(ISyberaRequest request)
        {
            string res = await SyberaHandleRequestAsync(request);

            // Same empty-body rule as the sync overload.
            if (!string.IsNullOrEmpty(res))
            {
                return res.ConvertJSonToObject<SyberaInstall>();
            }

            return null;
        }

        /// <summary>
        /// Blocks on the response body so callers get a plain string. A null response from
        /// SyberaHandleRequestForResponse, which the default branch returns for an unknown method,
        /// fails here when Content is read.
        /// </summary>
        protected string SyberaHandleRequest(ISyberaRequest request)
        {
            // Doing the blocking because we want to make sure this is a sync call and cant be assumed async, and we are not in an async scenerio.
            var content = SyberaHandleRequestForResponse(request).Content;
            // This string is what every sync public method inspects. A success response with no
            // content reads as an empty string, which most callers map to null.
            return content.ReadAsStringAsync().Result;
        }

        protected async Task<string> SyberaHandleRequestAsync(ISyberaRequest request)
        {
            // Headers first, then content: the body is read only after the response has passed the
            // status check in SyberaHandleRequestForResponseAsync.
            var res = await SyberaHandleRequestForResponseAsync(request);
            return await res.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// The sync transport: builds a client per call, points it at ServerUri, sends by
        /// request.Method and throws SyberaProviderHttpException for any non-success status. Every
        /// other failure is wrapped in a plain Exception carrying the URL, method and body.
        /// </summary>
        protected HttpResponseMessage SyberaHandleRequestForResponse(ISyberaRequest request)
        {
            try
            {
                // A new client and handler per call means GetHandler runs for every request and
                // reloads the certificate file when the secure path is on. Disposing the client at
                // the end of the block also disposes the handler passed to its constructor.
                using (var client = GetHttpClient())
                {
                    // All Url* helpers give relative paths, so each request is resolved against
                    // this base.
                    client.BaseAddress = ServerUri;
                    // Asks the server for JSON responses.
                    client.DefaultRequestHeaders.Accept.Add(
                        new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                    HttpResponseMessage res;
                    // Dispatches on the request's verb to HttpClient extension methods that take
                    // the whole request object, so the URL and any Data come from the request
                    // itself.
                    switch (request.Method)
                    {
                        case HttpMethodType.GET:
                            res = client.Get(request);
                            break;
                        case HttpMethodType.PUT:
                            res = client.PutJson(request);
                            break;
                        case HttpMethodType.POST:
                            res = client.PostJson(request);
                            break;
                        case HttpMethodType.DELETE:
                            res = client.Delete(request);
                            break;
                        // An unrecognized verb sends nothing and leaves no response to return.
                        default:
                            return null;
                    }

                    // A non-success status becomes SyberaProviderHttpException, which carries the
                    // response so callers can inspect the status. The response body is read here
                    // so the message includes it.
                    if (res != null && !res.IsSuccessStatusCode)
                    {
                        throw new SyberaProviderHttpException(
                            $"Was a UnSuccessStatusCode while trying to {request.Method} to the sybera SyberaHandleRequest - " +
                            $"Request Url - {ServerUri}{request.Url} - Request Method - {request.Method} - " +
                            $"Status code - {res.StatusCode}, Response Body - {res.Content.ReadAsStringAsync().Result}, Request Body - {request.Data}", res);
                    }

                    return res;
                }
            }
            catch (SyberaProviderHttpException)
            {
                // This clause must stay before the general catch, so the typed exception passes
                // through with its response instead of being wrapped in a plain Exception.
                throw;
            }
            catch (Exception e)
            {
                // Wrapping keeps the full exception text and the request data in one message.
                // Callers that need the HTTP response have to catch SyberaProviderHttpException,
                // which never reaches this branch.
                throw new Exception($"SyberaHandleRequest in SyberaProvider threw an exception : - exception: {e} - HandlerData: Request Url - {ServerUri}{request.Url} - Request Method - {request.Method} - RequestContent - {request.Data}");
            }
        }

        /// <summary>
        /// The async counterpart of SyberaHandleRequestForResponse. The error handling is the same,
        /// but its error message adds a space between ServerUri and the URL and leaves out the
        /// request body.
        /// </summary>
        protected async Task<HttpResponseMessage> SyberaHandleRequestForResponseAsync(ISyberaRequest request)
        {
            try
            {
                using (var client = GetHttpClient())
                {
                    // Same per-call client, handler and base address as the sync transport.
                    client.BaseAddress = ServerUri;

                    HttpResponseMessage res;

                    switch (request.Method)
                    {
                        case HttpMethodType.GET:
                            // GET and DELETE go straight to HttpClient's own async methods with
                            // the relative Url. PUT and POST use the extension helpers that take
                            // the whole request, since those carry Data as a body.
                            res = await client.GetAsync(request.Url);
                            break;
                        case HttpMethodType.PUT:
                            res = await client.PutJsonAsync(request);
                            break;
                        case HttpMethodType.POST:
                            res = await client.PostJsonAsync(request);
                            break;
                        case HttpMethodType.DELETE:
                            res = await client.DeleteAsync(request.Url);
                            break;
                        default:
                            return null;
                    }

                    // A non-success status throws with the response attached; the body is awaited
                    // so it can be included in the message.
                    if (res != null && !res.IsSuccessStatusCode)
                    {
                        throw new SyberaProviderHttpException(
                            $"Was a UnSuccessStatusCode while triyng to {request.Method} to the sybera SyberaHandleRequest - " +
                            $"Request Url - {ServerUri} {request.Url} - Request Method - {request.Method} - Status code - {res.StatusCode}, Body - {await res.Content.ReadAsStringAsync()}", res);
                    }

                    return res;
                }
            }
            catch (SyberaProviderHttpException)
            {
                // Same ordering rule as the sync transport: this clause has to precede the general
                // catch.
                throw;
            }
            catch (Exception e)
            {
                // Wraps every other failure, such as a connection error or a certificate that
                // fails to load in GetHandler, with the URL, method and request data in the
                // message.
                throw new Exception($"SyberaHandleRequest in SyberaProvider threw an exception : - exception: {e} - HandlerData: Request Url - {ServerUri} {request.Url} - Request Method - {request.Method} - RequestContent - {request.Data}");
            }
        }

        /// <summary>
        /// The single-string Uri constructor needs an absolute URI, so a missing AvmUrl throws
        /// ArgumentNullException and a relative or malformed one throws UriFormatException.
        /// </summary>
        private Uri CreateServerBaseUri()
        {
            return new Uri(uavConfigDataProvider.GetUavConfigValue("AvmUrl"));
        }

        /// <summary>
        /// Virtual so a subclass can supply its own client; the default wraps the handler from
        /// GetHandler, and both transports call this once per request.
        /// </summary>
        protected virtual HttpClient GetHttpClient()
        {
            return new HttpClient(GetHandler());
        }

        /// <summary>
        /// Returns a plain handler unless the settings allow mutual TLS. Only when there is a
        /// non-empty certificate path, a non-empty password and AvmSecure set to true does it load
        /// the client certificate and install a server certificate check.
        /// </summary>
        protected WebRequestHandler GetHandler()
        {
            var webRequestHandler = new WebRequestHandler();

            // Short-circuit order means CertPath is read first and Secure last. When the path is
            // empty, neither the password nor the flag is looked up.
            if (string.IsNullOrEmpty(CertPath) || string.IsNullOrEmpty(CertPass) || !Secure)
            {
                return webRequestHandler;
            }

            // ServicePointManager settings are process-wide, so these two lines also affect other
            // requests made through the framework's networking in this process. SecurityProtocol
            // is replaced with TLS 1.2 alone rather than having it added to the existing set.
            System.Net.ServicePointManager.Expect100Continue = true;
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            // The file at CertPath is imported with CertPass. UserKeySet places private keys in
            // the current user's key store rather than the machine's. A wrong password or
            // unreadable file throws here, and the transport wraps that in a plain Exception.
            X509Certificate2Collection certificateCollection = new X509Certificate2Collection();
            certificateCollection.Import(CertPath,
                                         CertPass,
                                         X509KeyStorageFlags.UserKeySet);

            // Every certificate found in the file is offered to the server as a client
            // certificate.
            webRequestHandler.ClientCertificates.AddRange(certificateCollection);

            // The handler calls this method for each server certificate instead of applying its
            // default check.
            webRequestHandler.ServerCertificateValidationCallback =
                new RemoteCertificateValidationCallback(ValidateServerCertificate);

            return webRequestHandler;
        }

        private bool ValidateServerCertificate(
              object sender,
              X509Certificate certificate,
              X509Chain chain,
              SslPolicyErrors sslPolicyErrors)
        {
            // Accepts the server certificate only when the platform's own checks reported no name,
            // chain or availability error; it adds no rule of its own, such as pinning.
            return (sslPolicyErrors == SslPolicyErrors.None);
        }

        /// <summary>
        /// UrlGetSetting, UrlUpdateSetting and UrlDeleteSetting build the same path and differ only
        /// in the verb their callers attach; UrlCreateSetting matches UrlGetAllSettingIdsForAccout.
        /// </summary>
        private static string UrlGetSetting(string syberaSettingId) => $"{BaseApiPath}settings/{syberaSettingId}";
        private static string UrlCreateSetting(string syberaAccountId) => $"{BaseApiPath}accounts/{syberaAccountId}/settings";
        private static string UrlUpdateSetting(string settingId) => $"{BaseApiPath}settings/{settingId}";
        private static string UrlDeleteSetting(string settingId) => $"{BaseApiPath}settings/{settingId}";

        /// <summary>
        /// Get the Settings for the SYBERA account if any exist
        /// </summary>
        /// <param name="syberaSettingId">The SYBERA setting ID</param>
        /// <returns>Returns the raw setting content or null if none found</returns>
        public string GetSettingRaw(string syberaSettingId)
        {
            if (string.IsNullOrWhiteSpace(syberaSettingId))
            {
                return null;
            }

            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlGetSetting(syberaSettingId),
            });

            // Any non-blank body is returned without parsing. An empty or whitespace body gives
            // null, while HTTP errors throw instead of reaching this check.
            if (!string.IsNullOrWhiteSpace(res))
            {
                return res;
            }
            return null;
        }

        /// <summary>
        /// Get the Settings for the SYBERA account if any exist
        /// </summary>
        /// <param name="syberaSettingId">The SYBERA setting ID</param>
        /// <returns>Returns an object of SyberaSetting or null if none found</returns>
        public SyberaSetting GetSetting(string syberaSettingId)
        {
            if (string.IsNullOrWhiteSpace(syberaSettingId))
            {
                return null;
            }

            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlGetSetting(syberaSettingId),
            });

            // Same request as GetSettingRaw, with a non-blank body deserialized into
            // SyberaSetting.
            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaSetting>();
            }
            return null;
        }

        /// <summary>
        ///  Get the Settings for the SYBERA account if any exist
        /// </summary>
        /// <param name="syberaSettingId">The SYBERA setting ID</param>
        /// <returns>Returns an object of SyberaSetting or null if none found</returns>
        public async Task<SyberaSetting> GetSettingAsync(string syberaSettingId)
        {
            if (string.IsNullOrWhiteSpace(syberaSettingId))
            {
                return null;
            }

            var res = await SyberaHandleRequestAsync(new SyberaGetRequest()
            {
                Url = UrlGetSetting(syberaSettingId),
            });

            // Async twin of GetSetting with the same blank-body rule.
            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaSetting>();
            }
            return null;
        }

        /// <summary>
        /// Creates a new setting for the SYBERA account by the SYBERA account setting id.
        /// If exists, it will overwrite the contents with the default settings.
        /// </summary>
        /// <param name="syberaAccountId">The SYBERA account ID</param>
        /// <returns></returns>
        public SyberaAccountSetting CreateSettings(string syberaAccountId)
        {
            if (!string.IsNullOrWhiteSpace(syberaAccountId))
            {
                // The default setting is parsed from the embedded SyberaDefaultCCSettings JSON on
                // every call, so each request gets its own object. The two-argument overload then
                // posts it.
                var defaultSetting = Resources.SyberaDefaultCCSettings.ConvertJSonToObject<SyberaSetting>();
                return CreateSettings(syberaAccountId, defaultSetting);
            }
            return null;
        }

        /// <summary>
        /// Creates a new setting for the SYBERA account by the SYBERA account setting id.
        /// If exists, it will overwrite the contents with the provided settings.
        /// </summary>
        /// <param name="syberaAccountId">The SYBERA account ID</param>
        /// <param name="setting">The SYBERA setting data</param>
        /// <returns></returns>
        public SyberaAccountSetting CreateSettings(string syberaAccountId, SyberaSetting setting)
        {
            // A null setting returns null without a request, the same as a blank account id.
            if (string.IsNullOrWhiteSpace(syberaAccountId) || setting == null)
            {
                return null;
            }

            var res = SyberaHandleRequest(new SyberaPostRequest()
            {
                Url = UrlCreateSetting(syberaAccountId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(setting),
            });

            if (!string.IsNullOrEmpty(res))
            {
                // This can happen when the SYBERA Accountid does not exist.
                if (res.Contains('[') && res.Contains(UrlGetBasicError()) && res.Contains("exception"))
                {
                    // All three substrings must appear before this throws. A body such as
                    // [{"error":"x","exception":"y"}] throws, while a body with only '[' or only
                    // the word error is deserialized normally. The message carries the account id,
                    // the body and the serialized setting.
                    throw new Exception("Sybera Returned the GET version of Create settings. SyberaAccountId:" + syberaAccountId + " - Returned Contents:" + res + " - SyberaSettings:" + Newtonsoft.Json.JsonConvert.SerializeObject(setting));
                }
                else
                {
                    // Any other non-empty body is read as the created SyberaAccountSetting.
                    return res.ConvertJSonToObject<SyberaAccountSetting>();
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a new setting for the SYBERA account by the SYBERA account setting id.
        /// If exists, it will overwrite the contents with the provided settings.
        /// </summary>
        /// <param name="syberaAccountId">The SYBERA account ID</param>
        /// <param name="setting">The SYBERA setting data</param>
        /// <returns></returns>
        public async Task<SyberaAccountSetting> CreateSettingsAsync(string syberaAccountId, SyberaSetting setting)
        {
            if (string.IsNullOrWhiteSpace(syberaAccountId) || setting == null)
            {
                return null;
            }

            var res = await SyberaHandleRequestAsync(new SyberaPostRequest()
            {
                Url = UrlCreateSetting(syberaAccountId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(setting),
            });

            if (!string.IsNullOrEmpty(res))
            {
                // This can happen when the SYBERA Accountid does not exist.
                if (res.Contains('[') && res.Contains(UrlGetBasicError()) && res.Contains("exception"))
                {
                    // Same three-substring test as the sync form, applied to the awaited body.
                    throw new Exception("Sybera Returned the GET version of Create settings. SyberaAccountId:" + syberaAccountId + " - Returned Contents:" + res + " - SyberaSettings:" + Newtonsoft.Json.JsonConvert.SerializeObject(setting));
                }
                else
                {
                    return res.ConvertJSonToObject<SyberaAccountSetting>();
                }
            }

            return null;
        }

        /// <summary>
        ///  Updates a new setting for the SYBERA account by the SYBERA account setting id.
        /// </summary>
        /// <param name="syberaSettingId">The SYBERA setting ID</param>
        /// <param name="setting">The SYBERA setting data</param>
        /// <returns></returns>
        public bool UpdateSetting(string syberaSettingId, IEnumerable<SyberaAccountSettingModelItem> setting)
        {
            if (string.IsNullOrWhiteSpace(syberaSettingId))
            {
                return false;
            }
            // A null setting throws from Any before any request. The sequence is enumerated here
            // and again when serialized, so a lazily built sequence runs twice.
            if (!setting.Any())
            {
                throw new Exception("The setting data can not be empty");
            }

            // The sequence is serialized as a JSON array for the PUT body. The response body is
            // ignored, and true follows only a success status.
            SyberaHandleRequest(new SyberaPutRequest()
            {
                Url = UrlUpdateSetting(syberaSettingId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(setting),
            });

            return true;
        }

        /// <summary>
        /// Updates a new setting for the SYBERA account by the SYBERA account setting id.
        /// </summary>
        /// <param name="syberaSettingId">The SYBERA setting ID</param>
        /// <param name="setting">The SYBERA setting data</param>
        /// <returns></returns>
        public async Task<bool> UpdateSettingAsync(string syberaSettingId, IEnumerable<SyberaAccountSettingModelItem> setting)
        {
            if (string.IsNullOrWhiteSpace(syberaSettingId))
            {
                return false;
            }
            if (!setting.Any())
            {
                throw new Exception("The setting data can not be empty");
            }

            // Same PUT as UpdateSetting; the returned true means no exception was raised.
            await SyberaHandleRequestAsync(new SyberaPutRequest()
            {
                Url = UrlUpdateSetting(syberaSettingId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(setting),
            });

            return true;
        }

        public bool DeleteSetting(string syberaSettingId)
        {
            if (string.IsNullOrWhiteSpace(syberaSettingId))
            {
                return false;
            }

            // DELETE on the setting path; the response body is not used.
            SyberaHandleRequest(new SyberaDeleteRequest()
            {
                Url = UrlDeleteSetting(syberaSettingId)
            });

            return true;
        }

        public async Task<bool> DeleteSettingAsync(string syberaSettingId)
        {
            if (string.IsNullOrWhiteSpace(syberaSettingId))
            {
                return false;
            }

            // Async twin of DeleteSetting; the awaited body is ignored.
            await SyberaHandleRequestAsync(new SyberaDeleteRequest()
            {
                Url = UrlDeleteSetting(syberaSettingId)
            });

            return true;
        }

        /// <summary>
        /// This gets all the Setting IDs available on your SYBERA account.
        /// In SYBERA this is the id of the type INSTANCE
        /// </summary>
        /// <param name="syberaAccountId"></param>
        /// <returns></returns>
        public IEnumerable<SyberaAccountSetting> GetSettingIdsForSyberaAccountId(string syberaAccountId)
        {
            if (string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return null;
            }

            // RegisterAccount relies on this list and takes the id of its first entry as the new
            // account's setting id.
            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlGetAllSettingIdsForAccout(syberaAccountId),
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                // A blank body gives null rather than an empty sequence, which is why
                // RegisterAccount reaches into the result with ?. before FirstOrDefault.
                return res.ConvertJsonToEnumerableObject<SyberaAccountSetting>();
            }

            return null;
        }

        /// <summary>
        /// This gets all the Setting IDs available on your SYBERA account.
        /// In SYBERA this is the id of the type INSTANCE
        /// </summary>
        /// <param name="syberaAccountId"></param>
        /// <returns></returns>
        public async Task<IEnumerable<SyberaAccountSetting>> GetSettingIdsForSyberaAccountIdAsync(string syberaAccountId)
        {
            if (string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return null;
            }

            var res = await SyberaHandleRequestAsync(new SyberaGetRequest()
            {
                Url = UrlGetAllSettingIdsForAccout(syberaAccountId),
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                // RegisterAccountAsync awaits this and applies the same first-entry rule.
                return res.ConvertJsonToEnumerableObject<SyberaAccountSetting>();
            }

            return null;
        }

        public List<SyberaAccountSettingModelItem> GetSettingOverrides()
        {
            // No request is made: the items list comes from the same embedded default JSON that
            // CreateSettings posts. The resource is parsed again on each call, so the caller gets
            // a new list each time.
            return Resources.SyberaDefaultCCSettings
                .ConvertJSonToObject<SyberaSetting>()
                .items;
        }

        // Shields GET Status
        private static string UrlGetShieldsStatus(string accountId, string deviceId) { return $"{BaseApiPath}accounts/{accountId}/devices/{deviceId}/shields"; }

        /// <summary>
        /// Calls SYBERA API to obtain Shields status from SYBERA
        /// </summary>
        /// <param name="syberaAccountId"> The Unique ID of the Sybera account, in CMC UavAdditionalParameters with key SYBERA_ACCOUNT_ID </param>
        /// <param name="deviceId"> The Unique ID of the given device, in MW the uuid from rmmagent</param>
        /// <returns></returns>
        public Response.SyberaShieldsStatus GetSyberaShieldsStatus(string syberaAccountId, string deviceId)
        {
            // Both ids are required; either one blank returns null.
            if (string.IsNullOrWhiteSpace(deviceId) || string.IsNullOrWhiteSpace(syberaAccountId))
                return null;

            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlGetShieldsStatus(syberaAccountId, deviceId),
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                // ConvertJSonToObject is called through its full class name in the
                // RestApiClientBase extensions, not in the extension form used elsewhere, so this
                // parse goes through that class's method.
                return Midalin.MW.Business.RestApiClientBase.Extensions.StringExtensions.ConvertJSonToObject<Response.SyberaShieldsStatus>(res);
            }

            return null;
        }

        // Get Status Info
        private static string UrlGetStatus(string accountId, string deviceId) => $"{BaseApiPath}accounts/{accountId}/devices/{deviceId}/status";

        /// <summary>
        /// Gets status info from SYBERA
        /// </summary>
        /// <param name="syberaAccountId"> The Unique ID of the Sybera account, in CMC UavAdditionalParameters with key SYBERA_ACCOUNT_ID </param>
        /// <param name="deviceId"> The Unique ID of the given device, in MW the uuid from rmmagent</param>
        /// <returns></returns>
        public Response.SyberaStatus GetSyberaStatus(string syberaAccountId, string deviceId)
        {
            if (string.IsNullOrWhiteSpace(deviceId) || string.IsNullOrWhiteSpace(syberaAccountId))
                return null;

            // Same checks and flow as GetSyberaShieldsStatus, on the status path, with the body
            // parsed into SyberaStatus.
            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlGetStatus(syberaAccountId, deviceId),
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<Response.SyberaStatus>();
            }

            return null;
        }

        #region Task Group and Provider Implementation

        /// <summary>
        /// Device task listing uses only the device id, with no account segment, unlike the device
        /// and virus-chest paths.
        /// </summary>
        private static string UrlGetDeviceTask(string deviceId) => $"{BaseApiPath}devices/{deviceId}/tasks";

        /// <summary>
        /// Inverse lookup: the devices attached to one task template.
        /// </summary>
        private static string UrlGetDevicesForTemplate(string syberaTaskTemplateId) => $"{BaseApiPath}tasks/{syberaTaskTemplateId}/devices";

        /// <summary>
        /// The details path names both template and device; the assign and unassign paths take POST
        /// bodies listing devices.
        /// </summary>
        private static string UrlGetDeviceTaskDetails(string taskTemplateId, string deviceId) => $"{BaseApiPath}tasks/{taskTemplateId}/devices/{deviceId}";
        private static string UrlAssignTaskToDevice(string taskTemplateId) => $"{BaseApiPath}tasks/{taskTemplateId}/assign";
        private static string UrlRemoveTaskFromDevice(string taskTemplateId) => $"{BaseApiPath}tasks/{taskTemplateId}/unassign";

        public SyberaDeviceTask GetAllDeviceTasks(string deviceId)
        {
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                return null;
            }

            // GET of the device's tasks; a blank body gives null, any other is parsed into
            // SyberaDeviceTask.
            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlGetDeviceTask(deviceId)
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaDeviceTask>();
            }
            return null;
        }

        public async Task<SyberaDeviceTask> GetAllDeviceTasksAsync(string deviceId)
        {
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                return null;
            }

            // Async twin of GetAllDeviceTasks with the same blank-body rule.
            var res = await SyberaHandleRequestAsync(new SyberaGetRequest()
            {
                Url = UrlGetDeviceTask(deviceId)
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaDeviceTask>();
            }
            return null;
        }

        public SyberaTaskDevice GetDevicesForAssignedToTask(string taskTemplateId)
        {
            if (string.IsNullOrWhiteSpace(taskTemplateId))
            {
                return null;
            }

            // GET of the devices attached to the template; a non-blank body is parsed into
            // SyberaTaskDevice.
            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlGetDevicesForTemplate(taskTemplateId)
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaTaskDevice>();
            }
            return null;
        }

        public async Task<SyberaTaskDevice> GetDevicesForAssignedToTaskAsync(string taskTemplateId)
        {
            if (string.IsNullOrWhiteSpace(taskTemplateId))
            {
                return null;
            }

            // Async twin of GetDevicesForAssignedToTask.
            var res = await SyberaHandleRequestAsync(new SyberaGetRequest()
            {
                Url = UrlGetDevicesForTemplate(taskTemplateId)
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaTaskDevice>();
            }
            return null;
        }

        public string GetDeviceTaskDetails(string taskTemplateId, string deviceId)
        {
            if (string.IsNullOrWhiteSpace(taskTemplateId) || string.IsNullOrWhiteSpace(deviceId))
            {
                return null;
            }

            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlGetDeviceTaskDetails(taskTemplateId, deviceId)
            });

            // Returned as the raw JSON string without parsing; whitespace is treated as no
            // content.
            if (!string.IsNullOrWhiteSpace(res))
            {
                return res;
            }
            return null;
        }

        public async Task<string> GetDeviceTaskDetailsAsync(string taskTemplateId, string deviceId)
        {
            if (string.IsNullOrWhiteSpace(taskTemplateId) || string.IsNullOrWhiteSpace(deviceId))
            {
                return null;
            }

            var res = await SyberaHandleRequestAsync(new SyberaGetRequest()
            {
                Url = UrlGetDeviceTaskDetails(taskTemplateId, deviceId)
            });

            // Same raw-string rule as the sync form.
            if (!string.IsNullOrWhiteSpace(res))
            {
                return res;
            }
            return null;
        }

        public string AssignTaskToDevice(string taskTemplateId, SyberaTaskAssignDevice deviceData)
        {
            // A null deviceData returns null, like a blank template id. A non-null object with an
            // empty devices list throws before any request.
            if (string.IsNullOrWhiteSpace(taskTemplateId) || deviceData == null)
            {
                return null;
            }
            if (!deviceData.devices.Any())
            {
                throw new Exception("The device data can not be empty");
            }

            // The whole deviceData object is serialized as the POST body to the template's assign
            // path. The raw response body is returned, or null when it is empty.
            var res = SyberaHandleRequest(new SyberaPostRequest()
            {
                Url = UrlAssignTaskToDevice(taskTemplateId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(deviceData),
            });

            if (!string.IsNullOrEmpty(res))
            {
                return res;
            }

            return null;
        }

        public async Task<string> AssignTaskToDeviceAsync(string taskTemplateId, SyberaTaskAssignDevice deviceData)
        {
            if (string.IsNullOrWhiteSpace(taskTemplateId) || deviceData == null)
            {
                return null;
            }
            if (!deviceData.devices.Any())
            {
                throw new Exception("The device data can not be empty");
            }

            // Awaited version of the same POST, with the same result mapping.
            var res = await SyberaHandleRequestAsync(new SyberaPostRequest()
            {
                Url = UrlAssignTaskToDevice(taskTemplateId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(deviceData),
            });

            if (!string.IsNullOrEmpty(res))
            {
                return res;
            }

            return null;
        }

        /// <summary>
        /// Mirrors AssignTaskToDevice on the unassign path; input checks and result mapping are the
        /// same.
        /// </summary>
        public string UnAssignTaskToDevice(string taskTemplateId, SyberaTaskAssignDevice deviceData)
        {
            if (string.IsNullOrWhiteSpace(taskTemplateId) || deviceData == null)
            {
                return null;
            }
            if (!deviceData.devices.Any())
            {
                throw new Exception("The device data can not be empty");
            }

            var res = SyberaHandleRequest(new SyberaPostRequest()
            {
                Url = UrlRemoveTaskFromDevice(taskTemplateId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(deviceData),
            });

            if (!string.IsNullOrEmpty(res))
            {
                return res;
            }

            return null;
        }

        public async Task<string> UnAssignTaskToDeviceAsync(string taskTemplateId, SyberaTaskAssignDevice deviceData)
        {
            if (string.IsNullOrWhiteSpace(taskTemplateId) || deviceData == null)
            {
                return null;
            }
            if (!deviceData.devices.Any())
            {
                throw new Exception("The device data can not be empty");
            }

            // Awaited POST to the unassign path; an empty body gives null.
            var res = await SyberaHandleRequestAsync(new SyberaPostRequest()
            {
                Url = UrlRemoveTaskFromDevice(taskTemplateId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(deviceData),
            });

            if (!string.IsNullOrEmpty(res))
            {
                return res;
            }

            return null;
        }
        #endregion

        #region Task Template Method Implementation
        /// <summary>
        /// Both enums are written by member name, so type AV_SCAN_FULL gives
        /// task-templates?type=AV_SCAN_FULL&amp;os= followed by the os member's name.
        /// </summary>
        private static string UrlGetTaskTemplateDefaults(SyberaTaskType type, SyberaOsType os) =>
            $"{BaseApiPath}task-templates?type={type}&os={os}";

        /// <summary>
        /// Lists the task types, with no account or query parameter.
        /// </summary>
        private static string UrlTaskTemplateType() => $"{BaseApiPath}task-templates/types";

        /// <summary>
        /// Builds the query from the filters that are set. Type only gives ?type=T, and type with
        /// os gives ?type=T&amp;os=O. Every other case, including os without type, gives the bare
        /// path with no filter.
        /// </summary>
        private static string UrlTaskTemplateMegaData(SyberaTaskType? type = null, SyberaOsType? os = null)
        {
            if (type.HasValue && !os.HasValue)
            {
                return $"{BaseApiPath}task-templates/metadata?type={type}";
            }
            else if (type.HasValue && os.HasValue)
            {
                return $"{BaseApiPath}task-templates/metadata?type={type}&os={os}";
            }
            else
            {
                return $"{BaseApiPath}task-templates/metadata";
            }
        }

        /// <summary>
        /// Create and list share the account path, and get, put and delete share the template path;
        /// the verb tells them apart.
        /// </summary>
        private static string UrlGetAllTaskTemplate(string syberaAccountId) => $"{BaseApiPath}accounts/{syberaAccountId}/task-templates";

        private static string UrlCreateTaskTemplate(string syberaAccountId) => $"{BaseApiPath}accounts/{syberaAccountId}/task-templates";

        private static string UrlGetTaskTemplate(string syberaTaskTemplateId) => $"{BaseApiPath}task-templates/{syberaTaskTemplateId}";

        private static string UrlPutTaskTemplate(string syberaTaskTemplateId) => $"{BaseApiPath}task-templates/{syberaTaskTemplateId}";

        private static string UrlDeleteTaskTemplate(string syberaTaskTemplateId) => $"{BaseApiPath}task-templates/{syberaTaskTemplateId}";

        /// <summary>
        /// This gets the all the TaskTemplates avalible for a given account
        /// </summary>
        /// <param name="syberaAccountId">Sybera Account id</param>
        /// <returns></returns>
        public IEnumerable<SyberaAccountTaskTemplate> GetAllTaskTemplates(string syberaAccountId)
        {
            if (string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return null;
            }

            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlGetAllTaskTemplate(syberaAccountId)
            });

            // A blank body gives null; otherwise the body is parsed as a sequence of
            // SyberaAccountTaskTemplate.
            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJsonToEnumerableObject<SyberaAccountTaskTemplate>();
            }
            return null;
        }

        /// <summary>
        /// This gets the all the TaskTemplates avalible for a given account
        /// </summary>
        /// <param name="syberaAccountId">Sybera Account id</param>
        /// <returns></returns>
        public async Task<IEnumerable<SyberaAccountTaskTemplate>> GetAllTaskTemplatesAsync(string syberaAccountId)
        {
            if (string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return null;
            }

            var res = await SyberaHandleRequestAsync(new SyberaGetRequest()
            {
                Url = UrlGetAllTaskTemplate(syberaAccountId)
            });

            // Async twin with the same blank-body rule.
            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJsonToEnumerableObject<SyberaAccountTaskTemplate>();
            }
            return null;
        }

        /// <summary>
        /// Creates a new TaskTemplate in the Sybera Account.
        /// </summary>
        /// <param name="syberaAccountId">Sybera Account id</param>
        /// <param name="taskTemplate">The content of the taskTemplate</param>
        /// <returns>ID of the Task Template used for engine</returns>
        public string CreateTaskTemplate(string syberaAccountId, SyberaTaskTemplateRequest taskTemplate)
        {
            // Only the account id is checked. A null taskTemplate is still serialized, as the JSON
            // literal null, and posted.
            if (string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return null;
            }

            var res = SyberaHandleRequest(new SyberaPostRequest()
            {
                Url = UrlCreateTaskTemplate(syberaAccountId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(
                    taskTemplate)
            });

            if (!string.IsNullOrEmpty(res))
            {
                // This can happen when the SYBERA Accountid does not exist.
                if (res.Contains('['))
                {
                    // Any '[' anywhere in the body counts as the error form, so the success
                    // response is taken to be the template id as plain text. The message includes
                    // the account id, the body and the serialized template.
                    throw new Exception("Sybera Returned the GET version of Create Task Template. SyberaAccountId:" + syberaAccountId + " - Returned Contents:" + res + " - SyberaTaskTemplate:" + Newtonsoft.Json.JsonConvert.SerializeObject(taskTemplate));
                }
                else
                {
                    // Returned without parsing, as the template id.
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a new TaskTemplate in the Sybera Account.
        /// </summary>
        /// <param name="syberaAccountId">Sybera Account id</param>
        /// <param name="taskTemplate">The content of the taskTemplate</param>
        /// <returns>ID of the Task Template used for engine</returns>
        public async Task<string> CreateTaskTemplateAsync(string syberaAccountId, SyberaTaskTemplateRequest taskTemplate)
        {
            if (string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return null;
            }

            var res = await SyberaHandleRequestAsync(new SyberaPostRequest()
            {
                Url = UrlCreateTaskTemplate(syberaAccountId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(
                    taskTemplate)
            });

            if (!string.IsNullOrEmpty(res))
            {
                // This can happen when the SYBERA Accountid does not exist.
                if (res.Contains('['))
                {
                    // Same single-character test as the sync form, applied to the awaited body.
                    throw new Exception("Sybera Returned the GET version of Create Task Template. SyberaAccountId:" + syberaAccountId + " - Returned Contents:" + res + " - SyberaTaskTemplate:" + Newtonsoft.Json.JsonConvert.SerializeObject(taskTemplate));
                }
                else
                {
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the specific SyberaTaskTemplateid from the Sybera service
        /// </summary>
        /// <param name="taskTemplateId">The Sybera Template ID to Get</param>
        /// <returns></returns>
        public SyberaTaskTemplate GetTaskTemplate(string taskTemplateId)
        {
            if (string.IsNullOrWhiteSpace(taskTemplateId))
            {
                return null;
            }

            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlGetTaskTemplate(taskTemplateId)
            });

            // A non-blank body is parsed into SyberaTaskTemplate; a blank one gives null.
            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaTaskTemplate>();
            }
            return null;
        }

        /// <summary>
        /// Gets the specific SyberaTaskTemplateid from the Sybera service
        /// </summary>
        /// <param name="taskTemplateId">The Sybera Template ID to Get</param>
        /// <returns></returns>
        public async Task<SyberaTaskTemplate> GetTaskTemplateAsync(string taskTemplateId)
        {
            if (string.IsNullOrWhiteSpace(taskTemplateId))
            {
                return null;
            }

            var res = await SyberaHandleRequestAsync(new SyberaGetRequest()
            {
                Url = UrlGetTaskTemplate(taskTemplateId)
            });

            // Async twin of GetTaskTemplate.
            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaTaskTemplate>();
            }
            return null;
        }

        /// <summary>
        /// Obsolete with the error flag set, so any call from C# code is a compile error. The body
        /// would PUT the whole template to its own id path and treat a body containing '[' as an
        /// error.
        /// </summary>
        [Obsolete("Not supported yet by SYBERA", true)]
        /// <summary>
        /// Not Supported Yet
        /// </summary>
        public string UpdateTaskTemplate(SyberaTaskTemplate syberaTaskTemplate)
        {
            var res = SyberaHandleRequest(new SyberaPutRequest()
            {
                Url = UrlPutTaskTemplate(syberaTaskTemplate.id),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(syberaTaskTemplate),
            });

            if (!string.IsNullOrEmpty(res))
            {
                // This can happen when the SYBERA Accountid does not exist.
                if (res.Contains('['))
                {
                    throw new Exception("Sybera Returned the GET version of Create Task Template. syberaTaskTemplateId:" + syberaTaskTemplate.id + " - Returned Contents:" + res + " - SyberaTaskTemplate:" + Newtonsoft.Json.JsonConvert.SerializeObject(syberaTaskTemplate));
                }
                else
                {
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// Same compile-time block as UpdateTaskTemplate, on the awaited PUT.
        /// </summary>
        [Obsolete("Not supported yet by SYBERA", true)]
        /// <summary>
        /// Not Supported yet
        /// </summary>
        public async Task<string> UpdateTaskTemplateAsync(SyberaTaskTemplate syberaTaskTemplate)
        {
            var res = await SyberaHandleRequestAsync(new SyberaPutRequest()
            {
                Url = UrlPutTaskTemplate(syberaTaskTemplate.id),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(syberaTaskTemplate),
            });

            if (!string.IsNullOrEmpty(res))
            {
                // This can happen when the SYBERA Accountid does not exist.
                if (res.Contains('['))
                {
                    throw new Exception("Sybera Returned the GET version of Create Task Template. syberaTaskTemplateId:" + syberaTaskTemplate.id + " - Returned Contents:" + res + " - SyberaTaskTemplate:" + Newtonsoft.Json.JsonConvert.SerializeObject(syberaTaskTemplate));
                }
                else
                {
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// Delete a TaskTempalte from SYBERA by taskTemplateId
        /// </summary>
        /// <param name="taskTemplateId">SYBERA TaskTemplateId</param>
        /// <returns></returns>
        public bool DeleteTaskTemplate(string taskTemplateId)
        {
            if (string.IsNullOrWhiteSpace(taskTemplateId))
            {
                return false;
            }

            // DELETE on the template path. The response body is ignored, and true follows only a
            // success status.
            SyberaHandleRequest(new SyberaDeleteRequest()
            {
                Url = UrlDeleteTaskTemplate(taskTemplateId)
            });

            return true;
        }

        /// <summary>
        /// Delete a TaskTempalte from SYBERA by taskTemplateId
        /// </summary>
        /// <param name="taskTemplateId">SYBERA TaskTemplateId</param>
        /// <returns></returns>
        public async Task<bool> DeleteTaskTemplateAsync(string taskTemplateId)
        {
            if (string.IsNullOrWhiteSpace(taskTemplateId))
            {
                return false;
            }

            // Async twin of DeleteTaskTemplate; the awaited body is dropped.
            await SyberaHandleRequestAsync(new SyberaDeleteRequest()
            {
                Url = UrlDeleteTaskTemplate(taskTemplateId)
            });

            return true;
        }

        public SyberaTaskTemplateDefault GetTaskTemplateDefaults(SyberaTaskType type, SyberaOsType os)
        {
            // There is no id to check, so this sends a request on every call; the type and os
            // member names form the query.
            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlGetTaskTemplateDefaults(type, os)
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaTaskTemplateDefault>();
            }
            return null;
        }

        public async Task<SyberaTaskTemplateDefault> GetTaskTemplateDefaultsAsync(SyberaTaskType type, SyberaOsType os)
        {
            // Async twin of GetTaskTemplateDefaults.
            var res = await SyberaHandleRequestAsync(new SyberaGetRequest()
            {
                Url = UrlGetTaskTemplateDefaults(type, os)
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaTaskTemplateDefault>();
            }
            return null;
        }

        /// <summary>
        /// APIs will be used to get constants and default
        /// values for TaskTemplateManagement - Only Arguments and Timeouts
        /// </summary>
        /// <param name="type">The type to return mega data for</param>
        /// <param name="os">the os to return mega data for</param>
        /// <returns></returns>
        public SyberaTaskTemplateMegaData GetTaskTemplateMegaData(SyberaTaskType? type, SyberaOsType? os)
        {
            // The nullable filters choose the query through UrlTaskTemplateMegaData; null for both
            // asks for unfiltered metadata.
            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlTaskTemplateMegaData(type, os),
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaTaskTemplateMegaData>();
            }
            return null;
        }

        /// <summary>
        /// APIs will be used to get constants and default
        /// values for TaskTemplateManagement - Only Arguments and Timeouts
        /// </summary>
        /// <param name="type">The type to return mega data for</param>
        /// <param name="os">the os to return mega data for</param>
        /// <returns></returns>
        public async Task<SyberaTaskTemplateMegaData> GetTaskTemplateMegaDataAsync(SyberaTaskType? type, SyberaOsType? os)
        {
            // Async twin with the same filter handling.
            var res = await SyberaHandleRequestAsync(new SyberaGetRequest()
            {
                Url = UrlTaskTemplateMegaData(type, os),
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaTaskTemplateMegaData>();
            }
            return null;
        }

        /// <summary>
        /// Gets the Task Types array and the supported enabled types
        /// </summary>
        public SyberaTaskTemplateType GetTaskTemplateTypes()
        {
            // Sends a GET on every call; a blank body gives null.
            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlTaskTemplateType()
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaTaskTemplateType>();
            }
            return null;
        }

        /// <summary>
        /// Gets the Task Types array and the supported enabled types
        /// </summary>
        public async Task<SyberaTaskTemplateType> GetTaskTemplateTypesAsync()
        {
            // Async twin of GetTaskTemplateTypes.
            var res = await SyberaHandleRequestAsync(new SyberaGetRequest()
            {
                Url = UrlTaskTemplateType()
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaTaskTemplateType>();
            }
            return null;
        }

        /// <summary>
        /// Picks a bundled JSON template for the three task types that have one and the generic
        /// template for every other type. Each call parses a resource again, so the caller gets its
        /// own object to edit before passing it to CreateTaskTemplate.
        /// </summary>
        public SyberaTaskTemplateRequest GetDefaultTaskRequestSettings(SyberaTaskType taskType)
        {
            SyberaTaskTemplateRequest taskTemplate = null;
            switch (taskType)
            {
                case SyberaTaskType.AV_SCAN_FULL:
                    taskTemplate = Resources.SyberaFullScanNowTaskTemplate.ConvertJSonToObject<SyberaTaskTemplateRequest>();
                    break;
                case SyberaTaskType.AV_UPDATE_VPS:
                    taskTemplate = Resources.SyberaVPSNowTaskTemplate.ConvertJSonToObject<SyberaTaskTemplateRequest>();
                    break;
                case SyberaTaskType.AV_UPDATE_PRG:
                    taskTemplate = Resources.SyberaPRGNowTaskTemplate.ConvertJSonToObject<SyberaTaskTemplateRequest>();
                    break;
                default:
                    taskTemplate = Resources.SyberaGenericTaskTemplate.ConvertJSonToObject<SyberaTaskTemplateRequest>();
                    break;
            }
            // Overwrites whatever type the resource carried, so for AV_SCAN_FULL the result's type
            // is AV_SCAN_FULL whatever the JSON held. The chosen resource must parse to a non-null
            // object for this assignment.
            taskTemplate.type = taskType.ToString();
            return taskTemplate;
        }
        #endregion

        /*************** Virus Vault *******************/
        private static string UrlGetVirusVault(string accountId, string deviceId, int limit = 1000, int page = 1) =>
            $"{BaseApiPath}accounts/{accountId}/devices/{deviceId}/virus-chest?deviceIdType={SyberaAssignType.AGENT_UUID}&limit={limit}&page={page}";

        /// <summary>
        /// The delete-all and delete-items builders return the same path, and so do the two restore
        /// builders. Callers tell them apart only by whether the PUT carries an itemIds body.
        /// </summary>
        private static string UrlDeleteAllVirusChest(string accountId, string deviceId) =>
            $"{BaseApiPath}accounts/{accountId}/devices/{deviceId}/virus-chest/delete";

        private static string UrlDeleteItemsVirusChest(string accountId, string deviceId) =>
            $"{BaseApiPath}accounts/{accountId}/devices/{deviceId}/virus-chest/delete";

        private static string UrlRestoreAllVirusChest(string accountId, string deviceId) =>
            $"{BaseApiPath}accounts/{accountId}/devices/{deviceId}/virus-chest/restore";

        private static string UrlRestoreItemsVirusChest(string accountId, string deviceId) =>
            $"{BaseApiPath}accounts/{accountId}/devices/{deviceId}/virus-chest/restore";

        /// <summary>
        /// Gets all the differences of files the SYBERA products have blocked
        /// </summary>
        /// <param name="syberaAccountId"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public SyberaVirusChest GetVirusChest(string syberaAccountId, string deviceId, int limit = 1000, int page = 1)
        {
            // Both ids are required. The device id is read as an agent UUID, as the query's
            // deviceIdType=AGENT_UUID states, and with the default arguments the query ends
            // limit=1000&page=1.
            if (string.IsNullOrWhiteSpace(deviceId) || string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return null;
            }

            // The URL is built with the limit and page this method receives.
            var res = SyberaHandleRequest(new SyberaGetRequest()
            {
                Url = UrlGetVirusVault(syberaAccountId, deviceId, limit, page)
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaVirusChest>();
            }
            return null;
        }

        /// <summary>
        /// Gets all the differences of files the SYBERA products have blocked
        /// </summary>
        /// <param name="syberaAccountId"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public async Task<SyberaVirusChest> GetVirusChestAsync(string syberaAccountId, string deviceId, int limit = 10, int page = 1)
        {
            if (string.IsNullOrWhiteSpace(deviceId) || string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return null;
            }

            // With no limit given, this form's default of 10 applies, so it asks for 10 items on
            // page 1; a non-blank body is parsed into SyberaVirusChest.
            var res = await SyberaHandleRequestAsync(new SyberaGetRequest()
            {
                Url = UrlGetVirusVault(syberaAccountId, deviceId, limit, page)
            });

            if (!string.IsNullOrWhiteSpace(res))
            {
                return res.ConvertJSonToObject<SyberaVirusChest>();
            }
            return null;
        }

        public bool DeleteVirusChestAll(string syberaAccountId, string deviceId)
        {
            if (string.IsNullOrWhiteSpace(deviceId) || string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return false;
            }

            // The PUT carries no Data, unlike DeleteVirusChestItems, which sends item ids to the
            // same path.
            SyberaHandleRequest(new SyberaPutRequest()
            {
                Url = UrlDeleteAllVirusChest(syberaAccountId, deviceId)
            });
            return true;
        }

        public async Task<bool> DeleteVirusChestAllAsync(string syberaAccountId, string deviceId)
        {
            if (string.IsNullOrWhiteSpace(deviceId) || string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return false;
            }

            // Same body-less PUT as DeleteVirusChestAll, awaited.
            await SyberaHandleRequestAsync(new SyberaPutRequest()
            {
                Url = UrlDeleteAllVirusChest(syberaAccountId, deviceId)
            });
            return true;
        }

        public bool DeleteVirusChestItems(string syberaAccountId, string deviceId, List<string> itemIds)
        {
            if (string.IsNullOrWhiteSpace(deviceId) || string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return false;
            }

            // Wraps the ids in SyberaVirusChestRequest, so the body is an object holding itemIds
            // rather than a bare array. A null or empty list is still sent, since only the two ids
            // are checked.
            var req = new SyberaVirusChestRequest() { itemIds = itemIds };
            SyberaHandleRequest(new SyberaPutRequest()
            {
                Url = UrlDeleteItemsVirusChest(syberaAccountId, deviceId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(req)
            });
            return true;
        }

        public async Task<bool> DeleteVirusChestAsyncItems(string syberaAccountId, string deviceId, List<string> itemIds)
        {
            if (string.IsNullOrWhiteSpace(deviceId) || string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return false;
            }

            // Same itemIds wrapper and PUT as DeleteVirusChestItems, awaited.
            var req = new SyberaVirusChestRequest() { itemIds = itemIds };
            await SyberaHandleRequestAsync(new SyberaPutRequest()
            {
                Url = UrlDeleteItemsVirusChest(syberaAccountId, deviceId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(req)
            });
            return true;
        }

        public bool RestoreVirusChestAll(string syberaAccountId, string deviceId)
        {
            if (string.IsNullOrWhiteSpace(deviceId) || string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return false;
            }

            // Same body-less PUT pattern as DeleteVirusChestAll, on the restore path.
            SyberaHandleRequest(new SyberaPutRequest()
            {
                Url = UrlRestoreAllVirusChest(syberaAccountId, deviceId)
            });
            return true;
        }

        public async Task<bool> RestoreVirusChestAllAsync(string syberaAccountId, string deviceId)
        {
            if (string.IsNullOrWhiteSpace(deviceId) || string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return false;
            }

            // Awaited body-less PUT to the restore path.
            await SyberaHandleRequestAsync(new SyberaPutRequest()
            {
                Url = UrlRestoreAllVirusChest(syberaAccountId, deviceId)
            });
            return true;
        }

        public bool RestoreVirusChestItems(string syberaAccountId, string deviceId, List<string> itemIds)
        {
            if (string.IsNullOrWhiteSpace(deviceId) || string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return false;
            }

            // Same itemIds wrapper as DeleteVirusChestItems, sent to the restore path.
            var req = new SyberaVirusChestRequest() { itemIds = itemIds };
            SyberaHandleRequest(new SyberaPutRequest()
            {
                Url = UrlRestoreItemsVirusChest(syberaAccountId, deviceId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(req)
            });
            return true;
        }

        public async Task<bool> RestoreVirusChestAsyncItems(string syberaAccountId, string deviceId, List<string> itemIds)
        {
            if (string.IsNullOrWhiteSpace(deviceId) || string.IsNullOrWhiteSpace(syberaAccountId))
            {
                return false;
            }

            // Awaited version of RestoreVirusChestItems with the same wrapper and checks.
            var req = new SyberaVirusChestRequest() { itemIds = itemIds };
            await SyberaHandleRequestAsync(new SyberaPutRequest()
            {
                Url = UrlRestoreItemsVirusChest(syberaAccountId, deviceId),
                Data = Newtonsoft.Json.JsonConvert.SerializeObject(req)
            });
            return true;
        }
    }
}
