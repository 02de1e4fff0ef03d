/*
 * Reports an installation result, passed as a DataSet, to the SC web service's
 * ReportOMInstallResult method, retrying on failure. SendInstallInfoToSC is the entry point and
 * makes up to three attempts. Send builds a new client for each attempt with the WSE policy and
 * username token, a five-minute timeout, a TLS 1.2 attempt and the configured proxy. Failures come
 * back as false plus an out message, never as exceptions.
 */
using System;
using System.Data;
using Midalin.MW.OM.Business.Common.SCCommunication;
using LANRITOR.Common;
using LANRITOR.Setup;
using MWInstallManager.WebReference.SCCommunication;

namespace MWInstallManager
{
    class SCMessaging
    {
        /// <summary>
        /// Sends the installation result to Service Center, trying up to three times.
        /// </summary>
        /// <param name="strSCMessagingURL"></param>
        /// <param name="ds"></param>
        /// <param name="strOutError"></param>
        /// <returns></returns>
        public static bool SendInstallInfoToSC(string strSCMessagingURL, DataSet ds, out string strOutError)
        {
            // There are at most three attempts with 2-second pauses between them, and the first
            // success stops the sequence. If every attempt times out, the worst case is about 3 ×
            // 5 minutes plus 4 seconds.
            bool bSuccess = true;
            strOutError = "";
            // Each attempt overwrites strOutError, so after a total failure it holds the message
            // from the third attempt.
            if (!Send(strSCMessagingURL, ds, out strOutError))
            {
                System.Threading.Thread.Sleep(2000);
                if (!Send(strSCMessagingURL, ds, out strOutError))
                {
                    System.Threading.Thread.Sleep(2000);
                    if (!Send(strSCMessagingURL, ds, out strOutError))
                    {
                        SetupLog.Fatal("Failed to send installation error to Service Center " + strSCMessagingURL);
                        bSuccess = false;
                    }
                }
            }

            return bSuccess;
        }

        private static bool Send(string strSCMessagingURL, DataSet ds, out string strOutError)
        {
            bool bSuccess = true;
            strOutError = "";
            try
            {
                // This callback is a process-wide static setting. It affects every later HTTPS
                // call in the process, not just this client.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = ConfigurationHelper.ValidateServerCertificate;

                ScWebServicesWse SCService = new ScWebServicesWse();
                // The timeout is 300000 ms, which is 5 minutes per call.
                SCService.Timeout = 300000;
                SCService.SetPolicy(WseSecurityProvider.GetPolicy());
                SCService.SetClientCredential<Microsoft.Web.Services3.Security.Tokens.UsernameToken>(WseSecurityProvider.GetToken());
                SCService.Url = strSCMessagingURL;

                WebTools webTools = new WebTools();
                //Mar 23, 2022 - Force using tls12 to avoid the internal server error on SC side when OM is on .NET 4.6 vs. .NET 4.8.  
                if (webTools.TrySetSecurityProtocolForScMessaging(new Uri(strSCMessagingURL), System.Net.SecurityProtocolType.Tls12))
                {
                    // The success message is logged only for https URLs.
                    if (strSCMessagingURL.ToLower().StartsWith("https"))
                    {
                        SetupLog.Info(string.Format("MWInstallManager - SCMessaging - Setting Security protocol {0} succeeded!", System.Net.SecurityProtocolType.Tls12));
                    }
                }
                else
                {
                    // Failing to set TLS 1.2 is only a warning, and the send still goes ahead.
                    SetupLog.Warn(string.Format("Unable to set the security protocol {0}.  Error: {1}", System.Net.SecurityProtocolType.Tls12, webTools.ErrorMessage));
                }

                ProxyConfiguration proxyConfiguration = new ProxyConfiguration();
                // Proxy settings are reloaded on every attempt, so a change between retries is
                // picked up.
                proxyConfiguration.LoadSettings();
                SCService.Proxy = proxyConfiguration.BuildDefaultWebProxy();

                // The service's own bool and error text are passed back unchanged, so a
                // service-side rejection also triggers a retry in SendInstallInfoToSC.
                bSuccess = SCService.ReportOMInstallResult(ds, out strOutError);
                if(bSuccess)
                {
                    SetupLog.Info("********** Sent to " + strSCMessagingURL);
                }
                else
                {
                    SetupLog.Info("ReportOMInstallResult() returned error: " + strOutError);
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from setup or the call, becomes a false result with a
                // message, which lets the caller's retry sequence continue.
                strOutError = "Exception occurred while sending installation status to " + strSCMessagingURL 
                                   + System.Environment.NewLine + ex.ToString();
                SetupLog.Fatal(strOutError);
                bSuccess = false;
            }

            return bSuccess;
        }
    }
}
