/*
 * Resolves the external-IP service URL once, in the static constructor, from the
 * WhatsMyIPDotComUrl app setting if it is non-empty and otherwise from DEFAULT_URL. A configured
 * value of "None" ends setup there and leaves the shared proxy null. For any other value, proxy
 * settings are loaded and a web proxy is built from them. The URL and the proxy are static, so
 * every instance shares them.
 */
using System;

using System.Configuration;
using log4net;
using System.Reflection;
using System.Net.NetworkInformation;
using System.Net;

namespace LANRITOR.Common
{
    public class WhatsMyIPDotCom : IWhatsMyIP
    {

        //constants
        static private readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string DEFAULT_URL = "http://automation.whatismyip.com/ig-managed-workplace.asp";

        // private variables
        static private string url;
        static TimeSpan MaxAllowableTimeBetweenRefresh = TimeSpan.FromMinutes(5);
        static private IWebProxy webProxy;

        static WhatsMyIPDotCom()
        {
            // Any failure while reading configuration is swallowed, which leaves url null.
            try
            {
                if (!String.IsNullOrEmpty(ConfigurationManager.AppSettings["WhatsMyIPDotComUrl"]))
                {
                    url = ConfigurationManager.AppSettings["WhatsMyIPDotComUrl"].ToString();
                }
            }
            catch
            {
            }

            // A null url here means the setting was absent, empty or unreadable. The "None" check
            // ignores case, so "none" also skips proxy setup.
            if (string.IsNullOrEmpty(url))
            {
                url = DEFAULT_URL;
            }
            else if (string.Equals(url, "None", StringComparison.InvariantCultureIgnoreCase))
            {
                // Returning here skips proxy construction, so webProxy stays null.
                return;
            }

            ProxyConfiguration webNonTrustedProxy = new ProxyConfiguration();
            webNonTrustedProxy.LoadSettings();
            webProxy = webNonTrustedProxy.BuildDefaultWebProxy();
        }

        #region IWhatsMyIP members

        private bool RemoteCertificateValidationCallback(
            Object sender,
            System.Security.Cryptography.X509Certificates.X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        public string WhatsMyIP()
        {
            

            return null;
        }
        #endregion
    }
}
