/*
 * Base class for install managers. Derived classes implement the install, upgrade, hotfix,
 * registration and reporting steps. This class holds the shared state (status, error code, error
 * texts, GUIDs) and the code that reports to the Service Center.
 * ReportDMSilentNewInstallProgressToSC builds a status data set and passes it to
 * SendInstallInfoToSC, which retries Send. Send calls the ReportOMInstallResult web service at
 * SCMessagingURL over WSE, using the configured proxy. SetHotfixErrorCode turns a hotfix exit code
 * into the error fields these reports carry, and NotifySCAboutUninstall reports an uninstall
 * through the admin proxy.
 */
using System;
using System.Text;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Security.Principal;
using System.Net.Security;
using System.Security.Policy;
using System.Security.Cryptography.X509Certificates;
using Midalin.MW.OM.Business;
using Midalin.MW.OM.Business.Common;
using Midalin.MW.OM.Business.Common.SCCommunication;
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security;
using Microsoft.Web.Services3.Security.Tokens;
using T = Midalin.MW.OM.Business.Common;
using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;
using LANRITOR.Common;
using LANRITOR.Business.Administration.Common.Install;
using LANRITOR.Business.Administration.Common;
using Microsoft.ApplicationBlocks.Data;

using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;
using Midalin.MW.Install.Business;
using System.ServiceProcess;
using Midalin.MW.OM.DataAccess;

namespace Midalin.MW.OMInstall.Business.InstallManager
{
    public abstract class InstallManagerBase
    {
        /// <summary>
        /// Created once and reused, so every Send assigns the same delegate instance to the
        /// process-wide ServicePointManager callback.
        /// </summary>
        private static RemoteCertificateValidationCallback _serverCertificateValidate;

        protected IMWSettingProvider MWSettingProvider
        {
            get; set;
        }
        protected bool IsUpgrade
        {
            get; set;
        }

        protected ConfiguratorBase configurator;

        /// <summary>
        /// Endpoint used by Send. It must be set before a report is sent, because it becomes the
        /// web service URL.
        /// </summary>
        protected string SCMessagingURL
        {
            get; set;
        }

        protected OMInstallStatus InstallStatus
        {
            get; set;
        }
        protected string VarDomainName
        {
            get; set;
        }
        protected Guid CustomerGuid
        {
            get;
            set;
        }
        protected string ConnectionString
        {
            get;
            set;
        }
        protected string PackageType
        {
            get;
            set;
        }
        public bool IsSilentNewInstall
        {
            get;
            set;
        }

        public string MWProductName
        {
            get;
            set;
        }

        public Guid DeviceGuid
        {
            get;
            set;
        }

        public Guid OMGuid
        {
            get;
            set;
        }

        public string FriendlyError
        {
            get;
            set;
        }

        /// <summary>
        /// Technical error text sent in the LastError column. Send replaces it with the exception
        /// details whenever a send throws.
        /// </summary>
        public string LastInstallationError
        {
            get;
            set;
        }

        /// <summary>
        /// Sent to the Service Center as an integer in the ErrorCode column.
        /// </summary>
        public InstallPackageErrorCode ErrorCode
        {
            get;
            set;
        }

        public abstract bool InstallAgent();

        public abstract bool HandleNewInstall();

        public abstract bool HandleUpgrade();

        public abstract bool HandleHotfix();

        public abstract void InitDBConnection();

        public abstract bool RegisterAgent();

        public abstract bool SendInstallInfoToSC();

        public InstallManagerBase(IMWSettingProvider settingProvider, bool upgrade)
        {
            MWSettingProvider = settingProvider;
            IsUpgrade = upgrade;

        }

        /// <summary>
        /// Tries Send up to three times, pausing two seconds after each of the first two failures.
        /// An unreachable server can therefore cost three send timeouts plus four seconds. Returns
        /// false only after the third failure.
        /// </summary>
        protected bool SendInstallInfoToSC(DataSet ds)
        {
            bool bSendSuccess = true;

            if (!Send(ds))
            {
                //retry
                Thread.Sleep(2 * 1000);
                if (!Send(ds))
                {
                    //retry again
                    Thread.Sleep(2 * 1000);
                    if (!Send(ds))
                    {
                        SetupLog.Fatal("Failed to send installation error to Service Center " + SCMessagingURL);
                        bSendSuccess = false;
                    }
                }
            }
            return bSendSuccess;
        }

        /// <summary>
        /// Makes one report attempt. Returns false when the service reports an error or when
        /// anything throws; an exception also overwrites LastInstallationError with its details.
        /// </summary>
        protected bool Send(DataSet ds)
        {
            bool bSuccess = true;
            try
            {
                if (_serverCertificateValidate == null)
                {
                    _serverCertificateValidate = new RemoteCertificateValidationCallback(ConfigurationHelper.ValidateServerCertificate);
                }
                // This sets the callback for every HTTPS connection in the process, not just for
                // this proxy.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = _serverCertificateValidate;

                ScWebServicesWse proxyWse = new ScWebServicesWse();
                // Five-minute timeout: 1000 ms × 60 × 5 = 300000 ms.
                proxyWse.Timeout = 1000 * 60 * 5;
                proxyWse.SetPolicy(WseSecurityProvider.GetPolicy());
                // The username token from WseSecurityProvider is attached as the client
                // credential, under the policy set on the line above.
                proxyWse.SetClientCredential<UsernameToken>(WseSecurityProvider.GetToken());
                proxyWse.Url = SCMessagingURL;

                ProxyConfiguration proxyConfig = new ProxyConfiguration();
                proxyConfig.LoadSettings();
                // Sends the call through the web proxy built from the loaded proxy settings.
                proxyWse.Proxy = proxyConfig.BuildDefaultWebProxy();

                string strOutError;
                bSuccess = proxyWse.ReportOMInstallResult(ds, out strOutError);
                if (bSuccess)
                {
                    SetupLog.Info("********** Sent to " + SCMessagingURL);
                }
                else
                {
                    SetupLog.Info("ReportOMInstallResult() returned error: " + strOutError);
                }
            }
            catch (Exception ex)
            {
                LastInstallationError = "Exception occurred while sending installation status to " + SCMessagingURL + Environment.NewLine + ex.ToString();
                SetupLog.Fatal(LastInstallationError);
                bSuccess = false;
            }
            return bSuccess;
        }


        /// <summary>
        /// Reports an uninstall to the Service Center, using the InstallationID read from MWConfig.
        /// Any failure, including a missing or malformed ID, is logged as a warning and swallowed,
        /// so the caller goes on.
        /// </summary>
        public void NotifySCAboutUninstall()
        {
            try
            {
                // Runs before the MWConfig read on the next line.
                InitDBConnection();
                string strSiteGuid = OMCommonDataProvider.GetValueFromMWConfig("InstallationID");

                // Replaces the shared AdminProxy.CurrentAdminProxy before asking it for the
                // installer service.
                AdminProxy.CurrentAdminProxy = new Midalin.MW.OM.Business.OMAdminProxy();
        
                IOMInstallerServiceV6 installProvider = AdminProxy.CurrentAdminProxy.GetInstallerService();

                // new Guid throws for a null string or text that is not a GUID, which ends in the
                // catch below.
                installProvider.ReportOMLUninstall(new System.Guid(strSiteGuid));
                SetupLog.Info("Notified Service Center about the Device Manager uninstall - " + strSiteGuid);
            }
            catch (Exception ex)
            {
                SetupLog.Warn("Exception occurred during sending Mac DM Uninstall to SC. Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Sends the current status, error code and error text for a silent new install. Returns
        /// true without sending when OMGuid is empty; otherwise returns the result of
        /// SendInstallInfoToSC.
        /// </summary>
        public bool ReportDMSilentNewInstallProgressToSC()
        {
            bool bReportSuccessToSC = true;

            if (OMGuid != Guid.Empty)
            {
                System.Data.DataSet dsElse = new System.Data.DataSet();

                System.Data.DataTable dtElse = new System.Data.DataTable();
                // Uses the same columns that GetInstallStatusDataSet builds for a non-success
                // report, so there is no UltraVncVersion column.
                dtElse.Columns.Add("OMGuid");
                dtElse.Columns.Add("TemplateGuid");
                dtElse.Columns.Add("Version");
                dtElse.Columns.Add("InstallStatusID");
                dtElse.Columns.Add("LastError");
                dtElse.Columns.Add("OSName");
                dtElse.Columns.Add("OSVersion");
                dtElse.Columns.Add("SQLServerVersion");
                dtElse.Columns.Add("IsSqlLocal");
                dtElse.Columns.Add("PackageDescription");
                dtElse.Columns.Add("InstallTitle");
                dtElse.Columns.Add("ErrorCode");
                dtElse.Columns.Add("VarDomainName");

                System.Data.DataRow drElse = dtElse.NewRow();
                drElse["OMGuid"] = OMGuid;
                // A fresh random GUID is generated on every call, so this value differs between
                // reports.
                drElse["TemplateGuid"] = System.Guid.NewGuid();

                //Just now we wont know SC version or Template Guid
                drElse["Version"] = string.Empty;
                drElse["InstallStatusID"] = (int)InstallStatus;
                drElse["LastError"] = LastInstallationError;

                drElse["OSName"] = string.Empty;
                drElse["OSVersion"] = string.Empty;
                drElse["SQLServerVersion"] = string.Empty;
                // Set to DBNull, where GetInstallStatusDataSet stores "True" or "False".
                drElse["IsSqlLocal"] = DBNull.Value;
                drElse["PackageDescription"] = string.Empty;

                drElse["InstallTitle"] = "Managed Workplace Device Manager";
                drElse["ErrorCode"] = (int)ErrorCode;
                drElse["VarDomainName"] = VarDomainName;
                dtElse.Rows.Add(drElse);
                dsElse.Tables.Add(dtElse);

                SetupLog.Info(string.Format("Sending installation Status: {0}, Code: {1} Info: \"{2}\" to Service Center.", InstallStatus.ToString(), ErrorCode.ToString(), LastInstallationError));

                bReportSuccessToSC = SendInstallInfoToSC(dsElse);
            }

            return bReportSuccessToSC;
        }

        /// <summary>
        /// Maps a hotfix exit code to FriendlyError (a localized resource string),
        /// LastInstallationError and ErrorCode. Codes not listed, such as 0, leave all three
        /// unchanged. For example, 301 sets ErrorCode to HotfixFailedToStartOMNetwork.
        /// </summary>
        public void SetHotfixErrorCode(int nExitCode)
        {
            switch (nExitCode)
            {
                case 200:
                    // OMInstallBusinessResourceManager.GetString returns an empty string when the
                    // resource lookup throws, so FriendlyError can be empty.
                    this.FriendlyError = OMInstallBusinessResourceManager.GetString("HotfixFailedToStopExpert");
                    LastInstallationError = "Hotfix failed to stop MWExpertSystem Windows Service.";
                    ErrorCode = InstallPackageErrorCode.HotfixFailedToStopExpert;
                    break;
                case 201:
                    this.FriendlyError = OMInstallBusinessResourceManager.GetString("HotfixFailedToStartExpert");
                    LastInstallationError = "Hotfix failed to start MWExpertSystem Windows Service.";
                    ErrorCode = InstallPackageErrorCode.HotfixFailedToStartExpert;
                    break;
                case 300:
                    this.FriendlyError = OMInstallBusinessResourceManager.GetString("HotfixFailedToStopOMNetwork");
                    LastInstallationError = "Hotfix failed to stop OMNetworkService Windows Service.";
                    ErrorCode = InstallPackageErrorCode.HotfixFailedToStopOMNetwork;
                    break;
                case 301:
                    this.FriendlyError = OMInstallBusinessResourceManager.GetString("HotfixFailedToStartOMNetwork");
                    LastInstallationError = "Hotfix failed to start OMNetworkService Windows Service.";
                    ErrorCode = InstallPackageErrorCode.HotfixFailedToStartOMNetwork;
                    break;
                case 100:
                    this.FriendlyError = OMInstallBusinessResourceManager.GetString("HotfixVersionNotSupported");
                    LastInstallationError = "The target OM version is not a supported hotfix version.";
                    ErrorCode = InstallPackageErrorCode.HotfixVersionNotSupported;
                    break;
                case 500:
                    this.FriendlyError = OMInstallBusinessResourceManager.GetString("HotfixFailedToCopyDll");
                    LastInstallationError = "Hotfix failed to copy dll.";
                    ErrorCode = InstallPackageErrorCode.HotfixFailedToCopyDll;
                    break;
                case 600:
                    this.FriendlyError = OMInstallBusinessResourceManager.GetString("HotfixFailedToUpdateDatabase");
                    LastInstallationError = "Hotfix failed to update MWData database.";
                    ErrorCode = InstallPackageErrorCode.HotfixFailedToUpdateDatabase;
                    break;
                case 900:
                    this.FriendlyError = OMInstallBusinessResourceManager.GetString("HotfixFailedToUpdateConfigFile");
                    LastInstallationError = "Hotfix failed to update MWExpertSystem.exe.config file.";
                    ErrorCode = InstallPackageErrorCode.HotfixFailedToUpdateConfigFile;
                    break;
                case 999:
                    this.FriendlyError = OMInstallBusinessResourceManager.GetString("HotfixUnexpectedError");
                    LastInstallationError = "Unexpected error occurred in hotfix installation.";
                    ErrorCode = InstallPackageErrorCode.HotfixUnexpectedError;
                    break;
            }
        }
    }
}
