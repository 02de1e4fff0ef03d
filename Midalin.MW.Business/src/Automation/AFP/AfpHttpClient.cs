/*
 * A process-wide HTTP client for the provider, kept in a static instance that Initialize,
 * UpdateBaseAddressIfNeeded or Reset replace. Every send waits on one static semaphore that caps
 * concurrent requests; its size is set once from the service point connection limit.
 * SendRequestWithRetryAsync resends clones of a failed request up to the retry count, with 500 ms
 * pauses. It returns a response only for a success or a caller-listed status and null otherwise,
 * so callers check for null instead of catching exceptions.
 */
using log4net;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Midalin.MW.Business.Automation.AFP
{
    public class AfpHttpClient
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static AfpHttpClient instance;
        /// <summary>
        /// Created only by the first constructor call. Instances made later by Initialize or a
        /// base-address change keep the original concurrency cap.
        /// </summary>
        private static SemaphoreSlim semaphoreSlim;
        private readonly HttpClient client;
        private readonly int retryCount;
        private readonly int expectedConnectionLimit;
        private readonly Uri afpBaseAddressUri;

        public static AfpHttpClient Instance
        {
            get => instance;
        }

        public string AfpBaseAddress
        {
            get => afpBaseAddressUri.OriginalString;
        }

        /// <summary>
        /// Replaces any existing instance outright; the static semaphore is not recreated.
        /// </summary>
        public static void Initialize(string afpBaseAddress, int retryCount, int expectedConnectionLimit)
        {
            instance = new AfpHttpClient(afpBaseAddress, retryCount, expectedConnectionLimit);
        }

        /// <summary>
        /// Updates the instance if the base address has changed
        /// </summary>
        public static void UpdateBaseAddressIfNeeded(string afpBaseAddress)
        {
            // Does nothing before Initialize or after Reset.
            if (instance != null)
            {
                var formattedAfpBaseAddress = GetFormattedAfpBaseAddress(afpBaseAddress);
                if (!instance.AfpBaseAddress.Equals(formattedAfpBaseAddress, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The retry count and connection limit carry over to the new instance.
                    instance = instance.CloneWithNewBaseAddress(afpBaseAddress);
                    logger.Debug("UpdateUrlIfNeeded(): replace AfpHttpClient instance with a new base address " + instance.AfpBaseAddress);
                }
            }
        }

        public static void Reset()
        {
            instance = null;
        }

        private static string GetFormattedAfpBaseAddress(string afpBaseAddress)
        {
            return !afpBaseAddress.EndsWith("/") ? afpBaseAddress + "/" : afpBaseAddress;
        }

        private AfpHttpClient(string afpBaseAddress, int retryCount, int expectedConnectionLimit)
        {
            this.afpBaseAddressUri = new Uri(GetFormattedAfpBaseAddress(afpBaseAddress));
            // Each attempt is bounded by this timeout. A timeout surfaces as a
            // TaskCanceledException, which SendRequestAsync turns into null, counting as a failed
            // attempt.
            const double clientTimeoutInSeconds = 200d;
            this.client = new HttpClient
            {
                BaseAddress = this.afpBaseAddressUri,
                Timeout = TimeSpan.FromSeconds(clientTimeoutInSeconds)
            };
            this.retryCount = retryCount;
            this.expectedConnectionLimit = expectedConnectionLimit;

            if (semaphoreSlim == null)
            {
                // Example: a service point limit of 10 allows 5 concurrent requests.
                semaphoreSlim = new SemaphoreSlim(GetMaxConcurrentRequestsAllowed(this.afpBaseAddressUri, expectedConnectionLimit));
            }
        }

        public async Task<HttpResponseMessage> SendRequestWithRetryAsync(HttpRequestMessage requestMessage, CancellationToken token, params HttpStatusCode[] expectedUnsuccessfulStatusCode)
        {
            ConcurrentConnectionManager.SetMinimumConnectionLimit(this.afpBaseAddressUri, this.expectedConnectionLimit);
            HttpResponseMessage response = await SendRequestAsync(requestMessage, token).ConfigureAwait(false);
            string requestString = GetRequestString(requestMessage);
            if (!IsExpectedResponse(response, expectedUnsuccessfulStatusCode))
            {
                logger.Warn($"SendRequestWithRetry(): Failed to get the expected response for {requestString}. Will retry {this.retryCount} times");
                for (int i = 0; i < this.retryCount; i++)
                {
                    await Task.Delay(500).ConfigureAwait(false);
                    // Each failed response is disposed before it is replaced, which frees its
                    // connection.
                    response?.Dispose();

                    // Create a new requestMessage because we cannot resend request.
                    // Note, if the HttpRequestMessage object was used in the client.SendAsync(requestMessage) function earlier,
                    // you cannot use the requestMessage object in any subsequent requests.
                    response = await SendRequestAsync(CloneRequestWithoutContent(requestMessage), token).ConfigureAwait(false);

                    if (IsExpectedResponse(response, expectedUnsuccessfulStatusCode))
                    {
                        logger.Debug($"SendRequestWithRetry(): Got the expected response for {requestString}. Stop retry");
                        break;
                    }
                    logger.Debug($"SendRequestWithRetry(): Still failed to get the expected response for {requestString}. Continue retry");
                }
                logger.Debug($"SendRequestWithRetry(): Finished retry for {requestString}.");
            }

            // After the retries the response is a success, a listed status, some other failure, or
            // null; only the first two are returned.
            if (response?.IsSuccessStatusCode == true)
            {
                logger.Debug($"SendRequestWithRetry(): Returned the expected successful response for {requestString}. Response: {response.StatusCode}");
                return response;
            }

            // Example: a HEAD request with NotFound listed gets its 404 response back after the
            // first attempt, with no retries.
            if (response != null && expectedUnsuccessfulStatusCode.Contains(response.StatusCode))
            {
                logger.Debug($"SendRequestWithRetry(): Got expected unsuccessful response for {requestString}. Response: {response}");
                return response;
            }

            logger.Error($"SendRequestWithRetry(): Failed to get the expected response for {requestString}. Response: {response}");
            response?.Dispose();

            return null;
        }

        private bool IsExpectedResponse(HttpResponseMessage response, HttpStatusCode[] expectedUnsuccessfulResponseStatusCode)
        {
            return response != null && (response.IsSuccessStatusCode || expectedUnsuccessfulResponseStatusCode.Contains(response.StatusCode));
        }
        private async Task<HttpResponseMessage> SendRequestAsync(HttpRequestMessage requestMessage, CancellationToken token)
        {
            // If the token is cancelled while waiting, the OperationCanceledException is thrown
            // outside the try, so it reaches the caller instead of becoming null, and Release is
            // correctly skipped.
            await semaphoreSlim.WaitAsync(token).ConfigureAwait(false);
            try
            {
                // ResponseHeadersRead returns as soon as the headers arrive, so callers can stream
                // the body. The semaphore slot is released once this returns, before the body is
                // read.
                return await client.SendAsync(requestMessage, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                logger.Error($"SendRequestAsync(): Failed to get response for {GetRequestString(requestMessage)}", e);
                if (e is TaskCanceledException taskCanceledException)
                {
                    logger.Debug($"SendRequestAsync(): TaskCanceledException.CancellationToken.IsCancellationRequested={taskCanceledException.CancellationToken.IsCancellationRequested}");
                }
                // Any send failure, including a timeout, becomes null for the retry logic.
                return null;
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }

        private string GetRequestString(HttpRequestMessage requestMessage)
        {
            // The Range header is included so log lines for different fragments of the same URL
            // can be told apart.
            return $"{requestMessage.Method} {requestMessage.Headers.Range} - {requestMessage.RequestUri}";
        }

        /// <summary>
        /// Clone a HttpRequestMessage without the content, because we cannot send the same request once it's sent
        /// see https://github.com/dotnet/runtime/issues/41803#issuecomment-699095088
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private HttpRequestMessage CloneRequestWithoutContent(HttpRequestMessage request)
        {
            // Content is not copied, which is enough for the bodyless GET and HEAD requests built
            // in this code.
            HttpRequestMessage clone = new HttpRequestMessage(request.Method, request.RequestUri)
            {
                Version = request.Version
            };

            foreach (var prop in request.Properties)
            {
                clone.Properties.Add(prop);
            }

            foreach (var header in request.Headers)
            {
                // Authorization and Range are copied as they are, so a retried fragment asks for
                // the same bytes with the same token.
                clone.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            return clone;
        }

        /// <summary>
        /// Raises the endpoint's connection limit as a side effect, then allows half of the
        /// resulting limit, but never less than 1; a limit of 1 gives floor(0.5) = 0, which is
        /// raised to 1.
        /// </summary>
        private int GetMaxConcurrentRequestsAllowed(Uri uri, int expectedConnectionLimit)
        {
            const double connectionPoolUsageFactor = 0.5;
            int maxConcurrentRequests = (int)Math.Floor(ConcurrentConnectionManager.SetMinimumConnectionLimit(uri, expectedConnectionLimit) * connectionPoolUsageFactor);
            if (maxConcurrentRequests < 1)
            {
                maxConcurrentRequests = 1;
            }
            return maxConcurrentRequests;
        }

        private AfpHttpClient CloneWithNewBaseAddress(string afpBaseAddress)
        {
            return new AfpHttpClient(afpBaseAddress, this.retryCount, this.expectedConnectionLimit);
        }
    }
}
