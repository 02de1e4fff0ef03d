/*
 * Fetches the file-provider service's status metadata over REST and keeps it in one static cache
 * that both the unauthenticated and the authenticated paths write to. GetAfpStatus reads the cache
 * first and only goes to the "status" endpoint when the cache is empty or bypassed.
 * GetAuthenticatedAfpStatus always calls the "health" endpoint with a bearer token and stores any
 * metadata it gets. Each path makes up to two immediate requests for a non-OK status. An exception
 * gets one more round after a blocking 5-second sleep, so one call can send up to four requests.
 */
using log4net;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Net;
using System.Reflection;
using System.Threading;

namespace Midalin.MW.Business.Automation.AFP
{
    /// <summary>
    /// Service status, including the per-request size limits used to decide how downloads are
    /// split.
    /// </summary>
    [Serializable]
    public class AfpMetadata
    {
        [JsonProperty("status")]
        public string Status
        {
            get;
            set;
        }

        /// <summary>
        /// Being a plain int, this property stays 0 when the JSON has no such key.
        /// </summary>
        [JsonProperty("afpDownloadMaxSizeBytesPerRequest")]
        public int AfpDownloadMaxSizePerRequestBytes
        {
            get;
            set;
        }

        [JsonProperty("afpUploadMaxSizeBytesPerRequest")]
        public int AfpUploadMaxSizePerRequestBytes
        {
            get;
            set;
        }

        /// <summary>
        /// The JSON name differs in casing from the other fields, so it must stay as written.
        /// </summary>
        [JsonProperty("AFPRepositoryStatus")]
        public bool AfpFileRepositoryStatus
        {
            get;
            set;
        }
    }
    public class AfpStatusChecker
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// This is the only cache, with no expiry. Whichever path last stored non-null metadata
        /// decides what later GetAfpStatus calls return.
        /// </summary>
        private static AfpMetadata afpMetadata;

        /// <summary>
        /// Returns the cached metadata when allowed; otherwise it fetches, retries once after 5 s
        /// on an exception, and on failure returns whatever is cached, which may be null.
        /// </summary>
        public static AfpMetadata GetAfpStatus(string afpUrl, bool allowGettingFromCache = true)
        {
            try
            {
                // Passing allowGettingFromCache as false forces a fetch, even when metadata is
                // already cached.
                if (allowGettingFromCache && afpMetadata != null)
                {
                    return afpMetadata;
                }
                else
                {
                    // A failed fetch returns null and keeps the previous cached metadata.
                    afpMetadata = GetStatusFromAfp(afpUrl) ?? afpMetadata;
                }
            }
            catch
            {
                // This blocks the calling thread. It is reached when GetStatusFromAfp throws, for
                // example on malformed JSON or a null afpUrl.
                Thread.Sleep(5000);

                try
                {
                    // On the second attempt, the same null-coalescing keeps the old cache if the
                    // fetch returns null.
                    afpMetadata = GetStatusFromAfp(afpUrl) ?? afpMetadata;
                }
                catch (Exception e)
                {
                    logger.Error("GetAfpStatus() - Exception occurred retrieving AFP metadata. Exception: " + e.Message, e);
                }
            }

            // With a null afpUrl and an empty cache, both attempts throw at TrimEnd, so the method
            // returns null after the sleep.
            return afpMetadata;
        }

        /// <summary>
        /// Returns null only when both attempts throw; a 401 comes back as a tuple with null
        /// metadata and is not retried.
        /// </summary>
        public static (AfpMetadata metadata, HttpStatusCode httpStatus)? GetAuthenticatedAfpStatus(string afpUrl, string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                throw new ArgumentNullException(nameof(token));
            }

            try
            {
                return GetAuthenticatedAfpStatusAndCacheIt(afpUrl, token);
            }
            catch
            {
                // Only exceptions reach this retry. A non-OK status already got its one immediate
                // retry inside the inner call, and it comes back as a tuple, not as an exception.
                Thread.Sleep(5000);

                try
                {
                    return GetAuthenticatedAfpStatusAndCacheIt(afpUrl, token);
                }
                catch (Exception e)
                {
                    logger.Error("GetAuthenticatedAfpStatus() - Exception occurred retrieving AFP metadata. Exception: " + e.Message, e);
                }
            }

            // This is the only place the nullable result is null. Callers must tell it apart from
            // a tuple whose metadata is null.
            return null;
        }

        private static AfpMetadata GetStatusFromAfp(string afpUrl)
        {
            AfpMetadata result = null;

            // TrimEnd avoids a double slash when afpUrl ends with "/".
            RestClient client = new RestClient($"{afpUrl.TrimEnd('/')}/api/AutomationFileProvider/status");
            RestRequest request = new RestRequest(Method.GET);
            request.AddHeader("Accept", "application/json");

            IRestResponse response = client.Get(request);
            // Only 200 counts as success, so any other 2xx status is treated as a failure and
            // retried.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                // A deserialization exception is not caught here. It goes up to GetAfpStatus,
                // which sleeps and then repeats the whole fetch.
                result = JsonConvert.DeserializeObject<AfpMetadata>(response.Content);
            }
            else
            {
                logger.Debug($@"GetAfpStatus() - Failed to get AFP metadata. StatusCode = {response.StatusCode}; Status Description = {response.StatusDescription}
                            Error: {response.ErrorMessage};                       
                            Response Content: {response.Content}.
                            We will retry once again");

                // A non-OK status gets one immediate retry with no delay.
                response = client.Get(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    result = JsonConvert.DeserializeObject<AfpMetadata>(response.Content);
                }
                else
                {
                    logger.Error($@"GetAfpStatus() - Failed to get AFP metadata. StatusCode = {response.StatusCode}; Status Description = {response.StatusDescription}
                            Error: { response.ErrorMessage};                       
                            Response Content: {response.Content}");
                }
            }

            return result;
        }

        /// <summary>
        /// Updates the shared cache on success, so later calls to GetAfpStatus see the
        /// authenticated result.
        /// </summary>
        private static (AfpMetadata metadata, HttpStatusCode httpStatus) GetAuthenticatedStatusFromAfp(string afpUrl, string token)
        {
            IRestResponse response = null;

            // This uses the "health" endpoint rather than "status", and only it sends the token.
            RestClient client = new RestClient($"{afpUrl.TrimEnd('/')}/api/AutomationFileProvider/health");
            RestRequest request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", "Bearer " + token);
            request.AddHeader("Accept", "application/json");
            response = client.Get(request);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                // The cache is written here directly, before the wrapper method also updates it.
                afpMetadata = JsonConvert.DeserializeObject<AfpMetadata>(response.Content);
                return (afpMetadata, HttpStatusCode.OK);
            }

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // A 401 returns at once without a second request, since repeating it with the same
                // token cannot succeed.
                return (null, HttpStatusCode.Unauthorized);
            }

            logger.Debug($@"GetAuthenticatedStatusFromAfp() - Failed to get AFP metadata. StatusCode = {response.StatusCode}; Status Description = {response.StatusDescription}
                            Error: {response.ErrorMessage};                       
                            Response Content: {response.Content}.
                            We will retry once again");

            // The same request object is sent again, with no delay, for any status other than 200
            // or 401.
            response = client.Get(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                afpMetadata = JsonConvert.DeserializeObject<AfpMetadata>(response.Content);
                return (afpMetadata, HttpStatusCode.OK);
            }

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                return (null, HttpStatusCode.Unauthorized);
            }

            logger.Error($@"GetAuthenticatedStatusFromAfp() - Failed to get AFP metadata. StatusCode = {response.StatusCode}; Status Description = {response.StatusDescription}
                            Error: { response.ErrorMessage};                       
                            Response Content: {response.Content}");

            // A final status such as 503 comes back as (null, 503). Because nothing is thrown, the
            // outer wrapper does not sleep and retry.
            return (null, response.StatusCode);
        }

        private static (AfpMetadata metadata, HttpStatusCode httpStatus)? GetAuthenticatedAfpStatusAndCacheIt(string afpUrl, string token)
        {
            var (metadata, httpStatus) = GetAuthenticatedStatusFromAfp(afpUrl, token);

            // A failed call keeps the previous cached metadata.
            if (metadata != null)
            {
                afpMetadata = metadata;
            }

            // The tuple is always non-null here, and its metadata is null whenever the call
            // failed.
            return (metadata, httpStatus);
        }
    }
}
