/*
 * Extends WebClient with a request timeout and a method that downloads a URI's whole body into a
 * byte array through a proxy built from ProxyConfiguration. GetWebRequest is overridden so every
 * request made through this client, including WebClient's own, gets Timeout in milliseconds.
 */
using System;
using System.Net;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace LANRITOR.Common.OMInstall
{
    public class WebDownload : WebClient
    {
        public int Timeout { get; set; }
        /// <summary>
        /// The default timeout is 60000 ms, one minute.
        /// </summary>
        public WebDownload() : this(60000) { Timeout = 60000; }
        public WebDownload(int timeout) { this.Timeout = timeout; }
        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            request.Timeout = this.Timeout;
            return request;
        }

        public byte[] DownloadFileBytes(Uri fileUri)
        {
            byte[] result;
            // The cast needs an http or https URI, since other schemes produce a request that is
            // not an HttpWebRequest and the cast throws.
            var httpWebRequest = (HttpWebRequest)GetWebRequest(fileUri);
            ProxyConfiguration proxyConfiguration = new ProxyConfiguration();
            proxyConfiguration.LoadSettings();
            httpWebRequest.Proxy = proxyConfiguration.BuildDefaultWebProxy();

            // This sets the process-wide ServicePointManager callback, so it governs later HTTPS
            // requests anywhere in the process. The callback accepts a certificate only when
            // SslPolicyErrors is None.
            ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;

            using (var webResponse = httpWebRequest.GetResponse())
            {
                using (var webStream = webResponse.GetResponseStream())
                {
                    using (var ms = new MemoryStream())
                    {
                        int count;
                        // Reads up to 1024 bytes per pass until Read returns 0; the last pass
                        // writes zero bytes.
                        do
                        {
                            var buffer = new byte[1024];
                            count = webStream.Read(buffer, 0, 1024);
                            ms.Write(buffer, 0, count);

                        } while(webStream.CanRead && count > 0);
                        result = ms.ToArray();                       
                    }
                }
            }

            return result;
        }

        private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain,
                                                      SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }
}
