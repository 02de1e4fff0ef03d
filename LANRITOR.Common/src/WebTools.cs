using System;
using System.IO;
using System.Net;
using System.Net.Security;

namespace LANRITOR.Common
{
    /// <summary>
    /// Downloads over HTTP(S) and picks the TLS version used to talk to the SC messaging service.
    /// </summary>
    public class WebTools : IWebTools
    {
        /// <summary>
        /// Why the last TrySetSecurityProtocolForScMessaging call failed.
        /// </summary>
        public string ErrorMessage { get; private set; }

        public string DownloadString(Uri url, bool ignoreSslCertificatErrors)
        {
            return DownloadString(url.ToString(), ignoreSslCertificatErrors, null);
        }

        public string DownloadString(string url, bool ignoreSslCertificatErrors)
        {
            return DownloadString(url, ignoreSslCertificatErrors, null);
        }

        /// <summary>
        /// Ignoring certificate errors wins over the callback.
        /// </summary>
        public string DownloadString(string url, bool ignoreSslCertificatErrors, RemoteCertificateValidationCallback validateServerCertificateMethod)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (ignoreSslCertificatErrors)
            {
                request.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;
            }
            else if (validateServerCertificateMethod != null)
            {
                request.ServerCertificateValidationCallback = validateServerCertificateMethod;
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Asks the server with only the given protocol enabled; any HTTP answer, an error status
        /// included, means the connection was made.
        /// </summary>
        public bool DoesUrlSupportSecurityProtocolVersion(Uri url, SecurityProtocolType securityProtocolType)
        {
            SecurityProtocolType previous = ServicePointManager.SecurityProtocol;
            try
            {
                ServicePointManager.SecurityProtocol = securityProtocolType;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "HEAD";
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    ex.Response.Close();
                    return true;
                }
                throw;
            }
            finally
            {
                ServicePointManager.SecurityProtocol = previous;
            }
        }

        /// <summary>
        /// Makes the protocol the process default when the SC messaging server accepts it.
        /// </summary>
        public bool TrySetSecurityProtocolForScMessaging(Uri scMessagingUrl, SecurityProtocolType securityProtocolType)
        {
            ErrorMessage = null;
            try
            {
                if (DoesUrlSupportSecurityProtocolVersion(scMessagingUrl, securityProtocolType))
                {
                    ServicePointManager.SecurityProtocol = securityProtocolType;
                    return true;
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
            }
            return false;
        }

        public void DownloadFile(string url, string targetFile)
        {
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(url, targetFile);
            }
        }

        public void DownloadFile(Uri url, string targetFile)
        {
            DownloadFile(url.ToString(), targetFile);
        }
    }
}
