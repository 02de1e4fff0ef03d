/*
 * Installs, upgrades, configures and registers the product described by OMInstallManagerType, and
 * checks the machine beforehand. For a new install it builds the list of missing prerequisite
 * components, then downloads, installs and configures each one in a fixed order. After that it
 * saves settings, configures the service account and registers with the SC web service. Progress
 * goes out through four events: every CurrentStatus assignment raises a status event, and
 * CurrentTotal counts down the estimated seconds as components finish. Public operations mostly
 * record their outcome in the shared Succeeded and FriendlyError properties instead of throwing,
 * and raise a completion event from a finally block. Many values are loaded lazily from the
 * preference provider, registry, local database or web service and then cached, so results depend
 * on the constructor's installer type and on which property was read first.
 */
using MDPrep.Component;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.Component;
using Midalin.MW.Install.Business.UpgradeDatabase;
using Midalin.MW.OM.Business.Common;
using Midalin.MW.OM.DataAccess;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Install;
using LANRITOR.Common;
using LANRITOR.Common.OMInstall;
using LANRITOR.Security;
using LANRITOR.Setup;
using Microsoft.Win32;
using MWInstallManager.OMInstallUI;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Threading;

namespace MWInstallManager.OMInstall
{
    /// <summary>
    /// Instance state belongs to one installer type fixed at construction. The static members
    /// (reboot flags, GPMC failure details, database and version probes) are shared by every
    /// instance for the whole process, and the nullable static caches are computed at most once.
    /// </summary>
    public class OmInstallManager
    {
        #region public events

        public delegate void InstallStartedEventHandler(object sender, InstallStartedEventArgs e);
        public delegate void InstallStatusChangedEventHandler(object sender, InstallStatusChangedEventArgs e);
        public delegate void InstallCompletedEventHandler(object sender, InstallCompletedEventArgs e);
        public delegate void RegisterCompletedEventHandler(object sender, RegisterCompletedEventArgs e);

        public event InstallStartedEventHandler InstallStartedEvent;
        public event InstallStatusChangedEventHandler InstallStatusChangedEvent;
        public event InstallCompletedEventHandler InstallCompletedEvent;
        public event RegisterCompletedEventHandler RegisterCompletedEvent;

        #endregion

        #region public event argument classes
        /// <summary>
        /// TotalSeconds carries the full time estimate, copied from TotalRequiredTimeInSeconds at
        /// the moment the event is raised.
        /// </summary>
        public class InstallStartedEventArgs : EventArgs
        {
            public int TotalSeconds { get; set; }
        }

        public class InstallCompletedEventArgs : EventArgs
        {
            public bool InstallSucceeded { get; set; }
            /// <summary>
            /// RebootPending is computed the same way as NeedToReboot, while WSManRebootPending is
            /// reported separately from the WSMan component's own reboot requirement.
            /// </summary>
            public bool RebootPending { get; set; }
            public bool WSManRebootPending { get; set; }
            public string FriendlyError { get; set; }
        }

        public class InstallStatusChangedEventArgs : EventArgs
        {
            public string CurrentStatus { get; set; }
            /// <summary>
            /// CurrentTotalSeconds is the countdown value in CurrentTotal when the status changed,
            /// not the elapsed time.
            /// </summary>
            public int CurrentTotalSeconds { get; set; }
        }

        public class ConfigureCompletedEventArgs : EventArgs
        {
            public bool Succeeded { get; set; }
            public string FriendlyError { get; set; }
        }

        public class RegisterCompletedEventArgs : EventArgs
        {
            public bool Succeeded { get; set; }
            public string FriendlyError { get; set; }
        }

        #endregion

        #region fields
        public LANRITOR.Common.OMInstall.InstallPreferenceXmlProvider PreferenceProvider;
        public Midalin.MW.Install.Business.Component.InstallSupportXmlProvider SupportProvider;
        private MWInstallResourceManager _resourceManager;
        private OMInstallManagerType currentType;
        private static bool? isDomainMachine;
        private string title;
        private string titleOM;
        private string destinationFolder_sqlExpress;
        private string destinationFolder_om;
        private string customerGuid;
        private string scMessagingUrl;
        private SCInfo scInfo;
        private bool? isHosted;
        private string scVarDomainName;
        private bool? needToSaveUrlToConfigFile;
        private int totalRequiredTimeInSeconds;
        private bool? isCommunicationOK;
        /// <summary>
        /// Rebuilt from scratch by GenerateMWComponentList, so its order always follows the numeric
        /// values of EComponentType.
        /// </summary>
        private List<MWComponent> components = new List<MWComponent>();
        private string currentStatus = "";
        private string friendlyError = "";
        private string mwServiceUserName = "";
        private string mwServicePwd = "";
        /// <summary>
        /// Starts true, so a cached SCInfo is fetched again by GetSCInfo until the SCMessagingUrl
        /// setter receives a URL equal to the stored one.
        /// </summary>
        private bool isSCMessagingUrlChanged = true;
        private LANRITOR.Common.ProxyConfiguration proxyConfig = new LANRITOR.Common.ProxyConfiguration();
        private bool autoRebootAfterInstallation = true;
        #endregion

        #region private/protected events

        /// <summary>
        /// Send InstallStartedEvent to interested parties
        /// </summary>
        protected void OnInstallStartedEvent()
        {
            // Reading TotalRequiredTimeInSeconds here can trigger the lazy sum over the component
            // list. For that reason Install builds the list before raising this event, and
            // OMManualUpgrade sets the total explicitly.
            if (InstallStartedEvent != null)
            {
                InstallStartedEventArgs args = new InstallStartedEventArgs();
                args.TotalSeconds = this.TotalRequiredTimeInSeconds;

                InstallStartedEvent(this, args);
            }
        }

        /// <summary>
        /// Send InstallCompletedEvent to interested parties
        /// </summary>
        protected void OnInstallCompletedEvent()
        {
            if (InstallCompletedEvent != null)
            {
                InstallCompletedEventArgs args = new InstallCompletedEventArgs();
                args.InstallSucceeded = this.Succeeded;
                args.FriendlyError = this.FriendlyError;
                args.RebootPending = IsRebootPendingFromDotNetInstallation || IsMachineUnderRebootPending;
                args.WSManRebootPending = WSManRebootPending;

                // A GPMC failure does not stop the new-install loop, so InstallSucceeded can be
                // true while FriendlyError is replaced here by the stored GPMC error message.
                if (OmInstallManager.GpmcInstallFailed)
                {
                    args.FriendlyError = OmInstallManager.GpmcInstallErrorMessage;
                }

                InstallCompletedEvent(this, args);
            }
        }

        /// <summary>
        /// Send InstallStatusChanged to interested parties
        /// </summary>
        protected void OnInstallStatusChangedEvent()
        {
            // Called from the CurrentStatus setter, so each status assignment also sends whatever
            // CurrentTotal holds at that instant.
            if (InstallStatusChangedEvent != null)
            {
                InstallStatusChangedEventArgs args = new InstallStatusChangedEventArgs();
                args.CurrentStatus = this.CurrentStatus;
                args.CurrentTotalSeconds = this.CurrentTotal;

                InstallStatusChangedEvent(this, args);
            }
        }

        /// <summary>
        /// Send RegisterCompletedEvent to interested parties
        /// </summary>
        protected void OnRegisterCompletedEvent()
        {
            if (RegisterCompletedEvent != null)
            {
                // Only Register raises this event. SilentRegisterOM and ConfigureAndRegisterOM
                // report through Succeeded and FriendlyError alone.
                RegisterCompletedEventArgs args = new RegisterCompletedEventArgs();
                args.Succeeded = this.Succeeded;
                args.FriendlyError = this.FriendlyError;

                RegisterCompletedEvent(this, args);
            }
        }
        #endregion

        #region public methods
        public OmInstallManager(OMInstallManagerType type)
        {
            // The type chooses where lazy properties such as SCMessagingUrl, VarDomainName and
            // MWServiceUserName get their values. Both providers are created here because nearly
            // every property reads them.
            currentType = type;
            this._resourceManager = new MWInstallResourceManager();
            PreferenceProvider = MWComponent.CreatePreferenceProvider();
            SupportProvider = MWComponent.CreateSupportProvider();
        }

        public void Install()
        {
            // With configure true, a successful component install goes on to save the auto-scan
            // setting and run ConfigureAndRegisterOM.
            this.Install(true /* configure */);
        }

        public void Install(bool configure)
        {
            try
            {
                // Reset up front. Only OMNewInstall does any work, so for any other type the
                // method just raises a successful completion event.
                this.Succeeded = true;

                if (currentType == OMInstallManagerType.OMNewInstall)
                {
                    // Writes the current preferences as a snapshot file into the setup log folder
                    // before anything changes.
                    string xmlPath = Path.Combine(SetupLog.GetLanritorSetupLogFileDir(), "InstallPreferenceXml_NewInstall.log");
                    PreferenceProvider.CreatePreferenceXmlFile(xmlPath);

                    // The list must exist before TotalRequiredTimeInSeconds is read. CurrentTotal
                    // then starts at the full estimate and is reduced as each component finishes.
                    this.GenerateMWComponentList();
                    this.CurrentTotal = this.TotalRequiredTimeInSeconds;

                    this.OnInstallStartedEvent();
                    // HandleOmMigration may upgrade an existing MWData database before any
                    // component installs. If it fails, the early return still passes through
                    // finally, so InstallCompletedEvent reports the failure.
                    this.HandleOmMigration();

                    if (!Succeeded)
                    {
                        return;
                    }
                    
                    this.FriendlyError = "";
                    // One Process object is handed to every non-WSMan component's Install call,
                    // while WSMan gets its own fresh Process.
                    Process installProcess = new Process();
                    foreach (var c in this.components)
                    {
                        // The WSMan path skips download, IsInstallOK and ConfigureComponent. It
                        // installs, configures WinRM and then forces Succeeded to true, so a WSMan
                        // problem never stops the loop. A reboot requirement is recorded only in
                        // the static WSManRebootPending flag plus the run-once key call.
                        if (c.GetType() == typeof(ComponentWSMan))
                        {
                            this.CurrentStatus = string.Format("{0} {1}", _resourceManager.GetString("IDS_Installing"), c.GetProductName());
                            ComponentWSMan c1 = c as ComponentWSMan;

                            var installProcess1 = new Process();
                            c1.Install(installProcess1);

                            this.CurrentStatus = string.Format("{0} {1}", _resourceManager.GetString("IDS_Configuring"), "WinRM");
                            c1.Configure();

                            Succeeded = true;

                            if (c1.RequireReboot())
                            {
                                WSManRebootPending = true;
                                OMInstallHelper.SetMWMDPrepRunOnceKey(false);
                            }
                        }
                        else
                        {
                            DownloadComponent(c);
                            // DownloadComponent has already filled FriendlyError, so the loop
                            // stops here with Succeeded false and the post-loop check returns
                            // before configuration.
                            if (!Succeeded) break;

                            InstallComponent(c, installProcess);

                            #region Special case for GPMC installation. Ignore the failure and mark OM completed.
                            // A failed GPMC install sets the static failure flag and message and
                            // moves on. It skips ConfigureComponent and the CurrentTotal
                            // decrement, and the next component's download assigns Succeeded
                            // again.
                            if (!Succeeded && (c.GetType() == typeof(ComponentGpmc)))
                            {
                                SetupLog.Fatal("Component " + c.GetType().ToString() + " installation failed.");
                                OmInstallManager.GpmcInstallFailed = true;
                                OmInstallManager.GpmcInstallErrorMessage = c.GetLastError();
                                continue;
                            }
                            #endregion
                            
                            if (!Succeeded)
                            {
                                SetupLog.Fatal("Component " + c.GetType().ToString() + " installation failed.");
                                break;
                            }

                            // ConfigureComponent turns exceptions into success, so only an
                            // explicit false return from Configure stops the loop here.
                            ConfigureComponent(c);
                            if (!Succeeded)
                            {
                                SetupLog.Fatal("Component " + c.GetType().ToString() + " configuration failed.");
                                break;
                            }
                        }

                        // Example: with estimates of 600 and 300 seconds, CurrentTotal starts at
                        // 900 and drops to 300 after the first component. The next status
                        // assignment then reports 300.
                        this.CurrentTotal -= c.GetRequiredTimeInSeconds();
                    }

                    // A break in the loop leaves Succeeded false, which is how this check knows a
                    // component failed.
                    if (!Succeeded)
                    {
                        SetupLog.Fatal("Skipped configuration and registration because of an error.");
                        return;
                    }

                    if (configure)
                    {
                        // SaveAutoScanSetting comes first and needs the database that the
                        // components just created. ConfigureAndRegisterOM can run
                        // SaveAutoScanSetting a second time when MWData exists.
                        this.SaveAutoScanSetting();
                        this.ConfigureAndRegisterOM();
                    }
                }
            }
            // If not handled explicitly from here, the exception is unhandled and shows a useless hexadecimal-only message box.
            catch (Exception ex)
            {
                // The full exception goes to the log, but only its Message is shown to the user
                // through FriendlyError.
                SetupLog.Fatal(string.Format("MWInstallManager - Install() - {0} exception: {1}", this.currentType.ToString(), ex));
                this.Succeeded = false;
                this.FriendlyError = ex.Message;
            }
            finally
            {
                this.OnInstallCompletedEvent();
            }
        }

        public bool ConfigureMWServiceServiceAccount()
        {
            try
            {
                // Builds a ConfigureOM carrying the current URL, account name and password, each
                // read through its lazy property. FriendlyError is overwritten only on failure, so
                // any earlier text survives a success.
                ConfigureOM co = this.CreateConfigureOMInstance();
                Succeeded = co.ConfigureServiceAccount();
                if (!Succeeded)
                {
                    FriendlyError = co.LastError;
                }
            }
            // If not handled explicitly from here, the exception is unhandled and shows a useless hexadecimal-only message box.
            catch (Exception ex)
            {
                SetupLog.Fatal(string.Format("MWInstallManager - ConfigureMWServiceServiceAccount() - {0} exception: {1}", this.currentType.ToString(), ex.Message));
                this.Succeeded = false;
                this.FriendlyError = ex.Message;
            }

            return this.Succeeded;
        }

        /// <summary>
        /// Use this method when
        /// 1. verifying vardomain name via web service - IsVarDomainNameValid
        /// </summary>
        /// <param name="scMessagingUrl"></param>
        public bool IsCommunicationOK(string scMessagingUrl, out string friendlyError)
        {
            // Besides answering yes or no, this caches scInfo and sets IsHosted through its
            // setter, which also writes the hosted flag into PreferenceProvider. Because
            // isCommunicationOK is assigned here, GetSCInfo never repeats this check for the life
            // of the instance.
            friendlyError = "";
            isCommunicationOK = true;
            try
            {
                LANRITOR.SetupWCFfProxy.SetupAdminProxy proxy = new LANRITOR.SetupWCFfProxy.SetupAdminProxy(scMessagingUrl);
                LANRITOR.Business.Administration.Common.Install.IOMInstallerServiceV8 service = proxy.GetInstallerService();
                if (service != null)
                {
                    scInfo = service.GetSCInfo();
                    if (scInfo != null)
                    {
                        IsHosted = scInfo.IsHosted;
                    }
                    else
                    {
                        SetupLog.Fatal("IsCommunicationOK() scInfo is null.");
                        isCommunicationOK = false;
                        friendlyError = _resourceManager.GetString("IDS_FailedToCallSCWcf");
                    }
                }
                else
                {
                    SetupLog.Fatal("IsCommunicationOK() omInstallerService is null.");
                    isCommunicationOK = false;
                    friendlyError = _resourceManager.GetString("IDS_FailedToCallSCWcf");
                }
            }
            catch (Exception ex)
            {
                string sMsg = ex.Message;
                // Example: a 450-character exception message becomes its first 300 characters plus
                // "...", with no resource prefix. A 40-character message becomes the resource
                // text, " - " and the message.
                if (sMsg.Length > 300)
                {
                    friendlyError = sMsg.Substring(0, 300);
                    friendlyError = friendlyError + "...";
                }
                else
                {
                    friendlyError = _resourceManager.GetString("IDS_FailedToCallSCWcf") + " - " + ex.Message;
                }

                SetupLog.Fatal(string.Format("IsCommunicationOK() exception: {0}", ex.Message));
                isCommunicationOK = false;
            }

            return isCommunicationOK.Value;
        }

        /// <summary>
        /// Use this method when
        /// 1. verifying vardomain name before register by via web service - IsVarDomainNameValid
        /// </summary>
        /// <param name="domainName"></param>
        /// <returns></returns>
        public bool IsVarDomainNameValid(string domainName, out string friendlyError)
        {
            // A null, empty or whitespace-only name is rejected without contacting the service and
            // leaves friendlyError empty. The same happens when the service simply answers false,
            // so only exceptions produce an error text. The URL comes from the lazy SCMessagingUrl
            // property, suffix included.
            friendlyError = "";
            bool isValid = true;

            // No trailing/preceding white space
            if (string.IsNullOrWhiteSpace(domainName))
            {
                isValid = false;
            }
            else
            {
                try
                {
                    LANRITOR.SetupWCFfProxy.SetupAdminProxy proxy = new LANRITOR.SetupWCFfProxy.SetupAdminProxy(SCMessagingUrl);
                    LANRITOR.Business.Administration.Common.Install.IOMInstallerServiceV8 service = proxy.GetInstallerService();
                    isValid = service.IsVarDomainNameValid(domainName);
                }
                catch (Exception ex)
                {
                    friendlyError = ex.Message;
                    SetupLog.Fatal(string.Format("IsVarDomainNameValid() exception: {0}", ex.Message));
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Call this method to register to OML when
        /// 1. new installation
        /// 2. VAR Code is changed via "Change Settings"
        /// </summary>
        /// <returns></returns>
        public bool Register()
        {
            try
            {
                // Succeeded and FriendlyError are set by RegisterOM. The finally block makes sure
                // RegisterCompletedEvent is raised even when an exception escapes.
                this.Succeeded = this.RegisterOM();
            }
            // If not handled explicitly from here, the exception is unhandled and shows a useless hexadecimal-only message box.
            catch (Exception ex)
            {
                SetupLog.Fatal(string.Format("MWInstallManager - Register() - {0} exception: {1}", this.currentType.ToString(), ex.Message));
                this.Succeeded = false;
                this.FriendlyError = ex.Message;
            }
            finally
            {
                this.OnRegisterCompletedEvent();
            }

            return Succeeded;
        }

        public bool SilentRegisterOM(bool restartOMServices = false)
        {
            try
            {
                // Values copied here are read through their lazy properties, so this can touch the
                // preference file, the database, the registry and the web service before any
                // registration work starts.
                RegisterOM ro = new RegisterOM();
                ro.SCMessagingUrl = this.SCMessagingUrl;
                ro.VarDomain = this.VarDomainName;
                ro.MWServiceUserName = this.MWServiceUserName;
                ro.MWServicePassword = this.MWServicePassword;
                ro.NeedToSaveUrlToConfigFile = this.NeedToSaveUrlToConfigFile;
                ro.NeedToReboot = this.NeedToReboot;
                ro.CustomerGuid = this.CustomerGuid;

                // SCUrl is filled only when the URL is to be saved to the config file. If
                // GetSCInfo returns null, only a warning is logged and re-registration continues
                // without SCUrl.
                if (this.NeedToSaveUrlToConfigFile)
                {
                    SCInfo scInfo = this.GetSCInfo();
                    if (scInfo != null)
                    {
                        ro.SCUrl = scInfo.ScUrl;
                    }
                    else
                    {
                        SetupLog.Warn("GetSCInfo() failed.");
                    }
                }

                SetupLog.Info(string.Format("SilentRegisterOM() VarDomainName = {0}", ro.VarDomain));
                SetupLog.Info(string.Format("SilentRegisterOM() SCMessagingUrl = {0}", ro.SCMessagingUrl));

                // When ReRegisterSite fails, the restart still runs if requested. Succeeded stays
                // true only when both registration and restart succeed.
                Succeeded = ro.ReRegisterSite();
                if (!Succeeded) this.FriendlyError = ro.LastError;

                if (restartOMServices)
                {
                    bool restarted = ro.ReStartOMServices();
                    if (!restarted) this.FriendlyError += ro.LastError;
                    Succeeded = Succeeded && restarted;
                }
            }
            // If not handled explicitly from here, the exception is unhandled and shows a useless hexadecimal-only message box.
            catch (Exception ex)
            {
                SetupLog.Fatal(string.Format("MWInstallManager - SilentRegisterOM() - {0} exception: {1}", this.currentType.ToString(), ex.ToString()));
                this.Succeeded = false;
                this.FriendlyError = ex.Message;
            }
            finally
            {
                SetupLog.Info(string.Format("finally - SilentRegisterOM - {0} ", this.FriendlyError));
            }

            return Succeeded;
        }

        public bool OMManualUpgrade()
        {
            try
            {
                // Each step below returns early with FriendlyError set on failure: download,
                // record the prior version, disk check, preparation, database upgrade, WSMan and
                // GPMC, installer run, certificates, then silent registration with service
                // restart. Every exit still raises InstallCompletedEvent from the finally block.
                string xmlPath = Path.Combine(SetupLog.GetLanritorSetupLogFileDir(), "InstallPreferenceXml_Upgrade.log");
                PreferenceProvider.CreatePreferenceXmlFile(xmlPath);

                ComponentOnsiteManager omComponent = new ComponentOnsiteManager(this.PreferenceProvider, this.SupportProvider);
                omComponent.IsUpgrade = true;
                // Example: a component estimate of 900 seconds gives a total, and a starting
                // countdown, of 1020 seconds.
                this.TotalRequiredTimeInSeconds = omComponent.GetRequiredTimeInSeconds() + 120; // Add some extra time for other things
                this.CurrentTotal = this.TotalRequiredTimeInSeconds;
                this.OnInstallStartedEvent();

                //Download
                this.CurrentStatus = string.Format("{0} {1}", _resourceManager.GetString("IDS_Downloading"), this.TitleOM);
                Succeeded = omComponent.Download();
                if (!Succeeded)
                {
                    FriendlyError = string.Format("{0} {1}", _resourceManager.GetString("IDS_FailedToDownload"), this.TitleOM);
                    return Succeeded;
                }

                //Perform preparation work to upgrade OM
                string productVersion = "";
                // The installed version is saved to the registry before upgrading. If the
                // installed version can no longer be read, the value saved by an earlier run is
                // used instead.
                try
                {
                    productVersion = LANRITOR.Common.Utils.GetInstalledOMProductVersion().ToString();
                    LANRITOR.Common.Utils.WriteRegistryValue("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager", "MWProductVersionBeforeUpgrade", productVersion);
                }
                catch
                {
                    productVersion = LANRITOR.Common.Utils.ReadRegistryValue("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager", "MWProductVersionBeforeUpgrade");
                    SetupLog.Info(string.Format("Manual OM upgrade - Get existing OM product version from {0} registry. Version: {1} ", "MWProductVersionBeforeUpgrade".ToString(), productVersion));
                }

                CurrentStatus = string.Format(_resourceManager.GetString("IDS_Preparing"), productVersion);

                string mwFolder = LANRITOR.Common.Utils.GetOMInstallPath();

                //check to see if there's sufficient disk space for OM upgrade
                this.Succeeded = SetupHelper.IsDiskSpaceOKForOMUpgrade(mwFolder, 2);
                if (!Succeeded)
                {
                    SetupLog.Fatal("Onsite Manager device does not have the minimal disk space (2 GB) required for upgrade to continue.");
                    FriendlyError = _resourceManager.GetString("IDS_UpgradeInsufficientDiskSpace");
                    return Succeeded;
                }

                // The preparation object also records the version before upgrade, which
                // ConfigureCertificate receives later, after the installer succeeds.
                Midalin.MW.OMInstall.Business.PreUpgrade.PrepareUpgradeOM po = new Midalin.MW.OMInstall.Business.PreUpgrade.PrepareUpgradeOM(Midalin.MW.Install.Business.PreUpgrade.ProductInitial.OM, productVersion, mwFolder, false);
                po.Prepare();
                Succeeded = po.Succeeded;
                if (!Succeeded)
                {
                    FriendlyError = string.Format(_resourceManager.GetString("IDS_OMInstallFailedToPrepare"), po.FriendlyError);
                    return Succeeded;
                }

                string connectionString = ConfigurationHelper.GetOMConnectionString(false);
                // Upgrades the MWData database through the connection string from the
                // configuration, before the new installer runs.
                Succeeded = Midalin.MW.OMInstall.Business.UpgradeDatabase.UpgradeSQLExpress.ExeOMUpgrade(connectionString, "MWData");
                if (!Succeeded)
                {
                    this.FriendlyError = _resourceManager.GetString("IDS_FailedToUpgradeOMDB");
                    return Succeeded;
                }

                //upgrade components
                //upgrade wsman
                UpgradeComponent upgradeComponent = new UpgradeComponent(productVersion, false);
                CurrentStatus = _resourceManager.GetString("IDS_Installing") + " WSMan";
                // The WSMan upgrade result is not checked, so the upgrade continues whatever it
                // does.
                upgradeComponent.HandleWSMan();

                // GPMC is handled only on domain members where it is not already fine.
                // FriendlyError takes the component's text even when it is empty.
                // IsMachineUnderRebootPending is assigned, not OR-ed, so a false result clears an
                // earlier true.
                if (ComponentGpmc.IsPartOfDomain() && !DetectGpmcInstallationStatus.IsGpmcOK())
                {
                   CurrentStatus = _resourceManager.GetString("IDS_Installing") + " Group Policy Management Console...";
                   upgradeComponent.InstallGpmc(false);

                   FriendlyError = upgradeComponent.FriendlyError;

                   if (upgradeComponent.GpmcInstallFailed)
                   {
                       OmInstallManager.GpmcInstallFailed = true;
                       OmInstallManager.GpmcInstallErrorMessage = this.FriendlyError;
                   }

                   OmInstallManager.IsMachineUnderRebootPending = upgradeComponent.RequireRebootByGpmc;
                }

                //upgrade OM
                CurrentStatus = string.Format("{0} {1}", _resourceManager.GetString("IDS_UpgradingTo"), this.TitleOM);
                Process installProcess = new Process();
                omComponent.Install(installProcess);
                // Waits at most 1800000 ms, which is 30 minutes. Success is judged by IsInstallOK,
                // not by the process exit; the timeout only chooses which error message is shown.
                bool processExited = installProcess.WaitForExit(1800000);
                          
                Succeeded = omComponent.IsInstallOK();
                if (!Succeeded)
                {
                    if (!processExited)
                    {
                        this.FriendlyError = _resourceManager.GetString("IDS_OMInstallFailedDueToTimeout");
                    }
                    else
                    {
                        this.FriendlyError = string.Format("{0} {1}", _resourceManager.GetString("IDS_FailedToUpgrade"), this.TitleOM);
                        this.FriendlyError += Environment.NewLine;
                        this.FriendlyError += Environment.NewLine;
                        this.FriendlyError += omComponent.GetLastError();
                    }

                    return Succeeded;
                }

                // Reached only after a successful install, so certificates are configured with the
                // version captured before the upgrade.
                ConfigureCertificate.Configure(isUpgrade:true, productVersionBeforeUpgrade:po.ProductVersionBeforeUpgrade);

                CurrentStatus = string.Format("{0} {1}", _resourceManager.GetString("IDS_Registering"), this.TitleOM);
                // SilentRegisterOM overwrites both Succeeded and FriendlyError, so any GPMC
                // message set earlier is replaced by the registration outcome.
                Succeeded = this.SilentRegisterOM(restartOMServices : true);
            }
            // If not handled explicitly from here, the exception is unhandled and shows a useless hexadecimal-only message box.
            catch (Exception ex)
            {
                SetupLog.Fatal(string.Format("MWInstallManager - OMManualUpgrade() - {0} exception: {1}", this.currentType.ToString(), ex.ToString()));
                this.Succeeded = false;
                this.FriendlyError = ex.Message;
            }
            finally
            {
                this.OnInstallCompletedEvent();
            }

            return Succeeded;
        }
        #endregion

        #region public properties
        public OMInstallManagerType OMInstallManagerType
        {
            get { return this.currentType; }
        }
        
        /// <summary>
        /// Static and shared. CheckForExistingOMInstallation fills it from the registry, or with a
        /// new random GUID when the registry has none.
        /// </summary>
        public static Guid MachineGuid { get; set; }

        public bool IsSilentOMNewInstall { get; set; }
        public bool IsOMSilentRegistration { get; set; }

        public string CurrentStatus
        {
            get { return currentStatus; }
            // Every assignment, even of an unchanged value, logs the text and raises
            // InstallStatusChangedEvent synchronously on the caller's thread.
            set
            {
                currentStatus = value;
                SetupLog.Info(string.Format("UI Status: {0}", currentStatus));
                OnInstallStatusChangedEvent();
            }
        }

        public string FriendlyError
        {
            get { return friendlyError; }
            set { friendlyError = value; }
        }

        public bool Succeeded { get; set; }

        public static System.Version ExistingOmAppVersion
        {
            get
            {
                // Cached once non-null. If the installed version cannot be found, each read
                // queries it again.
                if (existingOmAppVersion == null)
                {
                    existingOmAppVersion = LANRITOR.Common.Utils.GetInstalledOMProductVersion();
                }
                return existingOmAppVersion;
            }
        }

        public static string OnsiteManagerDefaultName
        {
            get
            {
                // Built once per process and cached statically. An assigned value, such as the
                // site name returned by CheckForExistingOMInstallation, takes its place; an empty
                // assignment makes the next read build the name again.
                if (string.IsNullOrEmpty(onsiteManagerName))
                {
                    // Maxlength 64
                    StringBuilder sb = new StringBuilder();
                    string wsSeparator = " ";
                    string regOrganization = GetRegisteredOrganization();
                    if (!string.IsNullOrEmpty(regOrganization))
                    {
                        sb.Append(regOrganization);
                        sb.Append(wsSeparator);
                    }

                    // Example: no registered organization, machine "PC01" and DNS domain
                    // "corp.local" give "PC01 corp.local " followed by the current time. The
                    // domain part is left out when it equals the machine name, ignoring case.
                    sb.Append(Environment.MachineName);
                    string dnsDomain = Environment.GetEnvironmentVariable("USERDNSDOMAIN");
                    if (string.IsNullOrEmpty(dnsDomain))
                    {
                        if (!Environment.MachineName.Equals(Environment.UserDomainName, StringComparison.OrdinalIgnoreCase))
                        {
                            sb.Append(wsSeparator);
                            sb.Append(Environment.UserDomainName);
                        }
                    }
                    else
                    {
                        if (!Environment.MachineName.Equals(dnsDomain, StringComparison.OrdinalIgnoreCase))
                        {
                            sb.Append(wsSeparator);
                            sb.Append(dnsDomain);
                        }
                    }

                    sb.Append(wsSeparator);
                    // DateTime.Now is written in the current culture's format, so the name changes
                    // with each run and locale.
                    sb.Append(DateTime.Now);
                    SetupLog.Info(string.Format("Auto generated site name: {0}", sb.ToString()));

                    // Names longer than 64 characters are cut to their first 64, which can cut the
                    // timestamp short.
                    if (sb.Length > 64)
                    {
                        onsiteManagerName = sb.ToString().Substring(0, 64);
                    }
                    else
                    {
                        onsiteManagerName = sb.ToString();
                    }
                }

                return onsiteManagerName;
            }
            set
            {
                onsiteManagerName = value;
            }
        }

        private static string GetRegisteredOrganization()
        {
            // Returns an empty string when the key or value is missing. The value is trimmed, so a
            // whitespace-only organization adds nothing to the default name.
            string registeredOrganization = "";
            // The Registered Organization value is stored in HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion.
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion");
            if (key != null)
            {
                object value = key.GetValue("RegisteredOrganization");
                if (value != null)
                {
                    registeredOrganization = value.ToString();
                }
                key.Close();
            }

            return registeredOrganization.Trim();
        }

        public static bool IsDomainMachine
        {
            get
            {
                // Computed once per process. The domain role and any error text are logged only on
                // that first query.
                if (isDomainMachine == null)
                {
                    string strErr;
                    string domainRole = "";
                    isDomainMachine = OMEnvironment.IsPartOfDomain(ref domainRole, out strErr);
                    if (!string.IsNullOrEmpty(domainRole))
                    {
                        SetupLog.Info("DomainRole: " + domainRole);
                    }
                    if (!string.IsNullOrEmpty(strErr))
                    {
                        SetupLog.Warn("IsDomainMachine returned error: " + strErr);
                    }
                }

                return isDomainMachine.Value;
            }
        }

        public string Title
        {
            get
            {
                // Cached after the first read. Types not listed keep the general title set just
                // above.
                if (string.IsNullOrEmpty(title))
                {
                    title = "Managed Workplace™ - Onsite Manager";
                    switch (currentType)
                    {
                        case OMInstallManagerType.OMNewInstall:
                            title = "Managed Workplace™ - Onsite Manager Setup";
                            break;
                        case OMInstallManagerType.OMManualUpgrade:
                            title = "Managed Workplace™ - Onsite Manager Upgrade";
                            break;
                        case OMInstallManagerType.OMConfiguration:
                        case OMInstallManagerType.OMRegistration:
                            title = "Managed Workplace™ - Onsite Manager Configuration";
                            break;
                        default:
                            break;
                    }
                }

                return title;
            }
        }

        public string TitleOM
        {
            get
            {
                if (string.IsNullOrEmpty(titleOM))
                {
                    // A fixed value. The field is never assigned elsewhere in this class, so the
                    // null check only avoids rebuilding the string.
                    titleOM = "Obsavio RMM 2024.1 - Onsite Manager";
                }

                return titleOM;
            }
        }

        public string DestinationFolder_SqlExpress
        {
            get
            {
                // The getter builds a temporary component only to ask for its default folder. The
                // setter persists the value to the preference file before caching it.
                if (string.IsNullOrEmpty(destinationFolder_sqlExpress))
                {
                    ComponentSqlExpress component = new ComponentSqlExpress(PreferenceProvider, SupportProvider);
                    destinationFolder_sqlExpress = component.GetDestinationFolder();
                }

                return destinationFolder_sqlExpress;
            }

            set
            {
                PreferenceProvider.SaveSettingValue(EComponentProductName.SQLEXPRESS, EComponentSettingName.Destination, value);
                destinationFolder_sqlExpress = value;
            }
        }

        public string DestinationFolder_OM
        {
            get
            {
                // Same pattern as the SQL Express folder, using the main component's preference
                // entry.
                if (string.IsNullOrEmpty(destinationFolder_om))
                {
                    ComponentOnsiteManager component = new ComponentOnsiteManager(PreferenceProvider, SupportProvider);
                    destinationFolder_om = component.GetDestinationFolder();
                }

                return destinationFolder_om;
            }

            set
            {
                PreferenceProvider.SaveSettingValue(EComponentProductName.OMADMIN, EComponentSettingName.Destination, value);
                destinationFolder_om = value;
            }
        }

        /// <summary>
        /// SQL Express OM specific instance MWLPIOMEXPRESS detection
        /// </summary>
        public bool IsSQLInstalled
        {
            get
            {
                // Only the installed flag is returned; whether the instance name matched is
                // discarded here, although OnStartupValidationFatal checks it.
                bool instanceNameMatch = true;
                return RequiredComponentsCommon.IsSQLExpressInstalled(out instanceNameMatch);
            }
        }

        /// <summary>
        /// SQL Express Management Studio is an optional component in OM install UI.
        /// The option would be "Not Present" for an existing SQL Express shared environment.
        /// </summary>
        public bool NeedToInstallSQLTools
        {
            get
            {
                // True only when auto-install is enabled in preferences and the tools are not
                // already present. The setter changes only the preference, not the detection.
                return PreferenceProvider.IsAutoInstallEnabled(EComponentProductName.SQLTOOLS_X64) && !IsSQLToolsInstalled;
            }

            set
            {
                this.PreferenceProvider.EnalbeAutoInstall(EComponentProductName.SQLTOOLS_X64, value);
            }
        }

        public bool IsSQLToolsInstalled
        {
            get
            {
                return RequiredComponentsCommon.IsSQLExpressManagementStudioOK();
            }
        }

        public string MWServiceUserName
        {
            get
            {
                // Chosen once and cached. A silent new install reads the preference file, an
                // interactive new install uses the default name, and the other types read the
                // existing service account and fall back to the default.
                if (string.IsNullOrEmpty(mwServiceUserName))
                {
                    switch (this.currentType)
                    {
                        case OMInstallManagerType.OMNewInstall:
                            if (this.IsSilentOMNewInstall)
                            {
                                mwServiceUserName = PreferenceProvider.GetSettingValue(EComponentProductName.OMADMIN, EComponentSettingName.OMServiceUserName);
                            }
                            else
                            {
                                mwServiceUserName = GetDefaultMWServiceAccountName();
                            }
                            break;
                        case OMInstallManagerType.OMManualUpgrade:
                        case OMInstallManagerType.OMConfiguration:
                        case OMInstallManagerType.OMRegistration:
                            mwServiceUserName = MWServiceAccount.GetServiceAccountUserName();
                            if (string.IsNullOrEmpty(mwServiceUserName))
                            {
                                mwServiceUserName = GetDefaultMWServiceAccountName();
                            }
                            else
                            {
                                // TrimStart removes any leading mix of '.' and '\' characters, so
                                // ".\MWService" becomes "MWService" while "DOMAIN\MWService" is
                                // unchanged.
                                mwServiceUserName = mwServiceUserName.TrimStart(new char[] { '.', '\\' });
                            }
                            break;
                        default:
                            break;
                    }
                }

                return mwServiceUserName;
            }

            set
            {
                this.mwServiceUserName = value;
            }
        }

        public string MWServicePassword
        {
            get
            {
                // Only a silent new install loads the password from preferences. Every other type
                // relies on a value assigned through the setter.
                if (string.IsNullOrEmpty(mwServicePwd) && (this.currentType == OMInstallManagerType.OMNewInstall) && this.IsSilentOMNewInstall)
                {
                    mwServicePwd = PreferenceProvider.GetSettingValue(EComponentProductName.OMADMIN, EComponentSettingName.OMServicePassword);
                }
                return mwServicePwd;
            }
            set { this.mwServicePwd = value; }
        }

        public string CustomerGuid
        {
            get
            {
                // Read from preferences only for a new install. Other types return whatever was
                // assigned, possibly null.
                if (string.IsNullOrEmpty(customerGuid) && this.currentType == OMInstallManagerType.OMNewInstall)
                {
                    customerGuid = PreferenceProvider.GetSettingValue(EComponentProductName.OMADMIN, EComponentSettingName.CustomerGuid);
                }
                return customerGuid;
            }
            set { this.customerGuid = value; }
        }
        public string SCMessagingUrl
        {
            get
            {
                // A new install takes the URL from preferences and configuration or registration
                // read the expert system config. An upgrade reads the config when the file exists
                // and copies the URL into the TargetSCMessagingUrl registry value. Without the
                // file, it falls back to that registry value, so a later run still finds the URL.
                if (string.IsNullOrEmpty(this.scMessagingUrl))
                {
                    switch (this.currentType)
                    {
                        case OMInstallManagerType.OMNewInstall:
                            scMessagingUrl = PreferenceProvider.SCMessagingUrl;
                            break;
                        case OMInstallManagerType.OMManualUpgrade:
                            // Work around for "OM Site exists on a machine that is not registered." issue
                            string mwInstallPath = LANRITOR.Common.Utils.GetOMInstallPath();
                            string existingExpertConfig = Path.Combine(mwInstallPath, "bin\\MWExpertSystem.exe.config");
                            if (File.Exists(existingExpertConfig))
                            {
                                scMessagingUrl = ConfigurationHelper.GetSCMessagingURLFromMWExpertSystemConfig();
                                LANRITOR.Common.Utils.WriteRegistryValue("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager", "TargetSCMessagingUrl", scMessagingUrl);
                            }
                            else
                            {
                                scMessagingUrl = LANRITOR.Common.Utils.ReadRegistryValue("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager", "TargetSCMessagingUrl");
                            }
                            break;
                        case OMInstallManagerType.OMConfiguration:
                        case OMInstallManagerType.OMRegistration:
                            scMessagingUrl = ConfigurationHelper.GetSCMessagingURLFromMWExpertSystemConfig();
                            break;
                        default:
                            break;
                    }
                }

                if (!string.IsNullOrEmpty(scMessagingUrl) && !scMessagingUrl.ToLower().EndsWith("/scwebservices.asmx"))
                {
                    scMessagingUrl += "/ScWebServices.asmx";
                }
                return this.scMessagingUrl;
            }
            set
            {
                // Caller should check IsSCMessagingURLValid(url) before calling here.
                // If SCMessing Url is changed, we need to call GetSCInfo() again and re-populate IsHosted and other SCInfo properties.
                string currentUrl = this.scMessagingUrl ?? "";
                // Compared against the stored value, which already carries the suffix. Assigning
                // the same base URL without the suffix therefore counts as a change and makes
                // GetSCInfo fetch again.
                if (!currentUrl.Trim().Equals((value ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    isSCMessagingUrlChanged = true;
                }
                else
                {
                    isSCMessagingUrlChanged = false;
                }

                this.scMessagingUrl = value;
                if (!string.IsNullOrEmpty(scMessagingUrl) && !scMessagingUrl.ToLower().EndsWith("/scwebservices.asmx"))
                {
                    scMessagingUrl += "/ScWebServices.asmx";
                }
                // The normalized URL is written back to the preference provider, so later
                // new-install reads and CheckForExistingOMInstallation see it.
                PreferenceProvider.SCMessagingUrl = this.scMessagingUrl;
            }
        }

        public bool UseProxy
        {
            set
            {
                // The setter builds a fresh configuration from the four Proxy properties, so they
                // must be assigned before UseProxy is set to true. Exceptions are logged and
                // swallowed, so callers cannot tell that saving failed.
                try
                {
                    proxyConfig = new LANRITOR.Common.ProxyConfiguration();
                    proxyConfig.EnableProxy = value;
                    if (proxyConfig.EnableProxy)
                    {
                        proxyConfig.AuthenticationType = this.ProxyAuthenticationMode;
                        proxyConfig.ServerAddress = this.ProxyServerAddress;
                        proxyConfig.UserName = this.ProxyAuthenticationUsername;
                        proxyConfig.Password = this.ProxyAuthenticationPassword;
                        SetupLog.Info("ServerAddress = " + this.ProxyServerAddress);
                        SetupLog.Info("AuthenticationType = " + this.ProxyAuthenticationMode.ToString());
                        SetupLog.Info("UserName = " + this.ProxyAuthenticationUsername);
                    }

                    string keyRegHive = "Software\\Level Platforms\\Managed Workplace";

                    // The key is opened read-only just to test that it exists and is created when
                    // missing, before PersistSettings is called. The path goes through the 64-bit
                    // redirection helper.
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(LANRITOR.Common.Utils.RegistryRedirectionFor64bitMode(keyRegHive), false);
                    if (key == null)
                    {
                        key = Registry.LocalMachine.CreateSubKey(LANRITOR.Common.Utils.RegistryRedirectionFor64bitMode(keyRegHive));
                    }

                    if (key != null)
                    {
                        key.Close();
                        proxyConfig.PersistSettings();
                    }
                }
                // If not handled explicitly from here, the exception is unhandled and shows a useless hexadecimal-only message box.
                catch (Exception ex)
                {
                    SetupLog.Fatal("UseProxy exception:" + ex.ToString());
                }

            }
            get
            {
                // Every read reloads the saved settings. When the proxy is enabled, the stored
                // values are copied back into the four Proxy properties, overwriting unsaved
                // edits.
                this.proxyConfig.LoadSettings();
                if (this.proxyConfig.EnableProxy)
                {
                    this.ProxyAuthenticationMode = proxyConfig.AuthenticationType;
                    this.ProxyServerAddress = proxyConfig.ServerAddress;
                    this.ProxyAuthenticationUsername = proxyConfig.UserName;
                    this.ProxyAuthenticationPassword = proxyConfig.Password;
                }

                return this.proxyConfig.EnableProxy;
            }
        }

        public string ProxyServerAddress { get; set; }
        public AuthenticationSchemes ProxyAuthenticationMode { get; set; }
        public string ProxyAuthenticationUsername { get; set; }
        public string ProxyAuthenticationPassword { get; set; }

        public SCInfo GetSCInfo()
        {
            // Call only after SCMessagingUrl available or SCMessagingUrl changed
            if (scInfo is null && !string.IsNullOrEmpty(this.SCMessagingUrl) ||
                 (scInfo != null && this.isSCMessagingUrlChanged)) 
            {
                // The communication check runs once per instance. After a URL change, the earlier
                // result decides whether a fetch is attempted, and a failure writes its text
                // straight into FriendlyError's field.
                if (!this.isCommunicationOK.HasValue)
                {
                    this.IsCommunicationOK(SCMessagingUrl, out this.friendlyError);
                }
                
                if (this.isCommunicationOK.HasValue && this.isCommunicationOK.Value)
                {
                    try
                    {
                        LANRITOR.SetupWCFfProxy.SetupAdminProxy proxy = new LANRITOR.SetupWCFfProxy.SetupAdminProxy(SCMessagingUrl);
                        LANRITOR.Business.Administration.Common.Install.IOMInstallerServiceV8 service = proxy.GetInstallerService();
                        this.scInfo = service.GetSCInfo();
                    }
                    catch (Exception ex)
                    {
                        SetupLog.Fatal("GetSCInfo() Exception: " + ex.Message);
                    }
                }
            }

            return scInfo;
        }

        public bool? IsHosted
        {
            get
            {
                // With no value yet, this asks GetSCInfo. When that returns null the value stays
                // unknown, and the next read tries again.
                if (!isHosted.HasValue)
                {
                    scInfo = GetSCInfo();

                    if (scInfo != null)
                    {
                        isHosted = scInfo.IsHosted;
                    }
                    else
                    {
                        isHosted = null;
                    }
                }

                return isHosted;
            }
            set
            {
                isHosted = value;
                // Writes through to the preference provider. Assigning null throws because of the
                // .Value access.
                this.PreferenceProvider.IsHosted = isHosted.Value;
            }
        }

        public string VarDomainName
        {
            get
            {
                // A new install reads preferences. The other types prefer the name stored in the
                // database and fall back to preferences.
                if (string.IsNullOrEmpty(scVarDomainName))
                {
                    switch (this.currentType)
                    {
                        case OMInstallManagerType.OMNewInstall:
                            scVarDomainName = PreferenceProvider.VarDomainName;
                            break;
                        case OMInstallManagerType.OMManualUpgrade:
                        case OMInstallManagerType.OMConfiguration:
                        case OMInstallManagerType.OMRegistration:
                            // First choice is VarDomain that already exists DB.
                            // Second choice is from preference file.
                            ConfigureOM co = new ConfigureOM();
                            scVarDomainName = co.GetVarDomainNameFromDB();
                            if (string.IsNullOrEmpty(scVarDomainName))
                            {
                                scVarDomainName = PreferenceProvider.VarDomainName;
                            }
                            break;
                        default:
                            break;
                    }

                    // enforce rule
                    if (IsHosted.HasValue)
                    {
                        if (!IsHosted.Value)
                        {
                            scVarDomainName = "Default";
                        }
                    }
                }
                return scVarDomainName;
            }
            set
            {
                scVarDomainName = value;
                PreferenceProvider.VarDomainName = scVarDomainName;
            }
        }

        public bool IsDownloadedFromSC
        {
            get
            {
                return PreferenceProvider.IsDownloadedFromSC;
            }
        }

        public bool VarDomainReadOnly
        {
            get
            {
                // Read-only when the package came from the SC or the type is OMRegistration,
                // whatever the other settings are.
                if (this.PreferenceProvider.IsDownloadedFromSC || this.currentType == OMInstallManagerType.OMRegistration)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// A site setting = AutoScan (AutoScanLocalSubnet)
        /// </summary>
        public bool AutoScanLocalSubnet
        {
            get
            {
                // Convert.ToBoolean returns false for a null setting and throws FormatException
                // for text other than "True" or "False", ignoring case.
                return Convert.ToBoolean(PreferenceProvider.GetSettingValue(EComponentProductName.OMADMIN, EComponentSettingName.AutoScan));
            }
            set
            {
                PreferenceProvider.SaveSettingValue(EComponentProductName.OMADMIN, EComponentSettingName.AutoScan, value.ToString());
            }

        }

        public bool AutoRebootAfterInstallation
        {
            get { return autoRebootAfterInstallation; }
            set { autoRebootAfterInstallation = value; }
        }

        public bool NeedToReboot
        {
            get
            {
                // Combines the registry flag written for the .NET install with the static flag set
                // by component installs and GPMC handling.
                return (IsRebootPendingFromDotNetInstallation || OmInstallManager.IsMachineUnderRebootPending);
            }
        }

        /// <summary>
        /// In order to avoid the alert - "MWIM.exe requires a restart"
        /// </summary>
        public static void Reboot()
        {
            global::MWInstallManager.Install.RebootMachine();
        }


        public bool NeedToSaveUrlToConfigFile
        {
            get
            {
                // Defaults to true for every listed type except OMRegistration. For an unlisted
                // type with no assigned value, the .Value access throws.
                if (needToSaveUrlToConfigFile == null)
                {
                    switch (currentType)
                    {
                        case OMInstallManagerType.OMNewInstall:
                        case OMInstallManagerType.OMManualUpgrade:
                        case OMInstallManagerType.OMConfiguration:
                            needToSaveUrlToConfigFile = true;
                            break;
                        case OMInstallManagerType.OMRegistration:
                            needToSaveUrlToConfigFile = false;
                            break;
                        default:
                            break;
                    }
                }

                return needToSaveUrlToConfigFile.Value;
            }
            set
            {
                needToSaveUrlToConfigFile = value;
            }
        }

        public int TotalRequiredTimeInSeconds
        {
            get
            {
                // Zero means not yet summed, so the sum is taken from whatever component list
                // exists at the first read. Rebuilding the list later does not clear it. An empty
                // list leaves it at zero, so it is summed again on every read.
                if ((this.totalRequiredTimeInSeconds == 0))
                {
                    foreach (var c in this.components)
                    {
                        this.totalRequiredTimeInSeconds += c.GetRequiredTimeInSeconds();
                    }

                    // The log uses integer division, so 1000 seconds is shown as 16 minutes.
                    SetupLog.Info(string.Format("Total required time: {0} minutes", this.totalRequiredTimeInSeconds / 60));
                }
                return this.totalRequiredTimeInSeconds;
            }

            set
            {
                this.totalRequiredTimeInSeconds = value;
            }
        }

        public int CurrentTotal { get; set; }
        #endregion

        #region private method
        #region genenral
        private void SaveAutoScanSetting()
        {
            // !This function can be called only after the DB is created and SQLServerSqlServerModels.dll is copied to MW folder
            try
            {
                // The connection string is initialized only in this first attempt. The retry below
                // calls UpdateMWConfig again directly, and a second failure is logged as fatal but
                // still not thrown.
                ConfigureOM.InitConnectionString(false);
                ConfigurationHelper.UpdateMWConfig("AutoScan", this.AutoScanLocalSubnet.ToString());
            }
            catch (Exception oEx)
            {
                SetupLog.Warn(string.Format("SaveAutoScanSetting() to {0} exception: {1}", PreferenceProvider.GetSettingValue(EComponentProductName.OMADMIN, EComponentSettingName.AutoScan), oEx)); // ignore error
                
                // The auto scan failure is ignored by design. We just log and ignore it.
                // try again
                try
                {
                    ConfigurationHelper.UpdateMWConfig("AutoScan", this.AutoScanLocalSubnet.ToString());
                }
                catch (Exception exe)
                {
                    SetupLog.Fatal(string.Format("SaveAutoScanSetting() to {0} exception: {1}", PreferenceProvider.GetSettingValue(EComponentProductName.OMADMIN, EComponentSettingName.AutoScan), exe));
                }
            }
        }

        /// <summary>
        /// This method is called only for a new install or reconfiguration/registration(IsVarDomanNameValid()) on Change Settings.
        /// </summary>
        private bool RegisterOM()
        {
            // Used by Register and ConfigureAndRegisterOM. Registration still goes ahead when no
            // SCInfo can be obtained; only SCUrl and IsHosted are then left unset and a warning is
            // logged.
            RegisterOM ro = new RegisterOM();
            ro.SCMessagingUrl = this.SCMessagingUrl;
            ro.CustomerGuid = this.CustomerGuid;

            if (scInfo is null)
            {
                scInfo = this.GetSCInfo();
            }

            if (scInfo != null)
            {
                ro.SCUrl = scInfo.ScUrl;
                ro.IsHosted = scInfo.IsHosted;
            }
            else
            {
                SetupLog.Warn(string.Format("SC Communication is not OK with URL {0}", this.SCMessagingUrl));
            }

            ro.VarDomain = VarDomainName;
            ro.MWServiceUserName = MWServiceUserName;
            ro.MWServicePassword = MWServicePassword;
            ro.NeedToSaveUrlToConfigFile = this.NeedToSaveUrlToConfigFile;
            ro.NeedToReboot = this.NeedToReboot;

            SetupLog.Info(string.Format("RegisterOM() VarDomainName = {0}", ro.VarDomain));
            SetupLog.Info(string.Format("RegisterOM() SCMessagingUrl = {0}", ro.SCMessagingUrl));

            bool postProcessSucceeded = true;

            // The post-processing result is only logged. It does not change Succeeded.
            Succeeded = ro.Register(out postProcessSucceeded);

            if (!postProcessSucceeded)
            {
                SetupLog.Fatal("RegisterOM() failed because Onsite Manager Windows Services are not properly installed.");
            }

            if (!Succeeded)
            {
                if (string.IsNullOrEmpty(ro.LastError))
                {
                    // The resource text is used only when the registrar gave no error, so the more
                    // specific LastError wins.
                    FriendlyError = string.Format(_resourceManager.GetString("IDS_FailedToRegister"), this.TitleOM);
                }
                else
                {
                    FriendlyError = ro.LastError;
                }
            }
            else
            {
                // On success, FriendlyError is replaced by LastError, which may be empty. Any text
                // built up earlier, for example by ConfigureAndRegisterOM, is discarded.
                FriendlyError = ro.LastError; // Warning about service account
            }

            return Succeeded;
        }

        private void GenerateMWComponentList()
        {
            this.components.Clear();
            // Enum.GetValues returns the members sorted by value, so the enum numbers fix the
            // install order: .NET first, then Windows Installer, SQL Express, PowerShell, SQL
            // tools, WSMan, GPMC and the main component last.
            EComponentType[] ctArray = (EComponentType[])Enum.GetValues(typeof(EComponentType));
            foreach (var ct in ctArray)
            {
                MWComponent c = null;
                switch (ct)
                {
                    case EComponentType.DotNet4:
                        if (Midalin.MW.Install.Business.CheckDotNetVersion.IsDotNet4OKForOM() == false)
                        {
                            c = new ComponentDotNet48(PreferenceProvider, SupportProvider);
                        }
                        break;
                    case EComponentType.WindowsInstaller:
                        // Windows Installer is added only when SQL Express auto-install is enabled
                        // and the installer check fails, independent of whether SQL Express itself
                        // is needed.
                        if (PreferenceProvider.IsAutoInstallEnabled(EComponentProductName.SQLEXPRESS)
                            && RequiredComponentsCommon.IsWindowsInstallerOK() == false)
                        {
                            c = new ComponentWindowsInstaller(PreferenceProvider, SupportProvider);
                        }
                        break;
                    case EComponentType.SqlExpress:
                        if (!this.IsSQLInstalled)
                        {
                            c = new ComponentSqlExpress(PreferenceProvider, SupportProvider);
                        }
                        break;
                    case EComponentType.PowerShell:
                        // PowerShell depends on the SQL tools auto-install preference, and the
                        // version check is passed "2".
                        if (PreferenceProvider.IsAutoInstallEnabled(EComponentProductName.SQLTOOLS_X64)
                            && RequiredComponentsCommon.IsPowerShell_OK("2") == false)
                        {
                            c = new ComponentPowerShell(PreferenceProvider, SupportProvider);
                        }
                        break;
                    case EComponentType.SqlTool:
                        // NeedToInstallSQLTools already includes the installed check, so the
                        // second test repeats it.
                        if (NeedToInstallSQLTools && !IsSQLToolsInstalled)
                        {
                            c = new ComponentSqlStudio(PreferenceProvider, SupportProvider);
                        }
                        break;
                    case EComponentType.WSMan:
                        if (PreferenceProvider.IsAutoInstallEnabled(EComponentProductName.OMADMIN))
                        {
                            c = new ComponentWSMan(PreferenceProvider, SupportProvider);
                        }
                        break;
                    case EComponentType.Gpmc:
                        if (PreferenceProvider.IsAutoInstallEnabled(EComponentProductName.OMADMIN)
                            && ComponentGpmc.IsPartOfDomain()
                            && DetectGpmcInstallationStatus.IsGpmcOK() == false)
                        {
                            c = new ComponentGpmc(PreferenceProvider, SupportProvider);
                        }
                        break;
                    case EComponentType.OM:
                        if (PreferenceProvider.IsAutoInstallEnabled(EComponentProductName.OMADMIN))
                        {
                            c = new ComponentOnsiteManager(PreferenceProvider, SupportProvider);
                        }
                        break;
                    default:
                        // An enum value without a case here throws. Inside Install, that lands in
                        // the catch and fails the whole install.
                        throw new Exception("Unrecognized component type was provided.");
                }

                if (c != null)
                {
                    SetupLog.Info(string.Format("Adding {0}", ct.ToString()));
                    this.components.Add(c);
                }
            }
        }

        private double GetTotalRequiredDiskSpace(string driveLetter)
        {
            double ret = 0.0;
            // Rebuilds the shared component list on every call. IsDiskSpaceOK_Warning calls this
            // once per ready drive.
            this.GenerateMWComponentList();

            foreach (var c in this.components)
            {
                string drive = "";
                string installationFolder = c.GetDestinationFolder();
                if (installationFolder != null)
                {
                    drive = Path.GetPathRoot(installationFolder);
                }
                else // In case of Priority 1 in SilentInstall.xml, destination folder could be null.
                {
                    drive = Path.GetPathRoot(Environment.SystemDirectory);
                }
                // Example: driveLetter "C:\" from DriveInfo.Name matches a destination "c:\Program
                // Files\X", whose root is "c:\", because case is ignored. Components with no
                // destination count against the system drive.
                if (drive.Equals(driveLetter, StringComparison.OrdinalIgnoreCase))
                {
                    // Sizes are parsed with the invariant culture, so "1.5" reads as 1.5 on any
                    // locale. Text that is not a number throws out to the caller.
                    ret += Double.Parse(c.GetRequiredDiskSpace(), CultureInfo.InvariantCulture);
                }
            }

            return ret;
        }

        #endregion

        #region machine is under reboot pending
        private static bool IsRebootPendingFromDotNetInstallation
        {
            get
            {
                // Pending only when the registry value reads exactly "1". A missing or empty
                // value, or any other text, means not pending.
                bool rebootPending = false;

                // Determine if the physical machine is under rebootpending.
                string dotNetRebootPending = LANRITOR.Common.Utils.ReadRegistryValue(LANRITOR.Common.Utils.RegistryRedirectionFor64bitMode("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager\\Install"), CommonConst.OMNewInstallUI_RebootPending);
                if (string.IsNullOrEmpty(dotNetRebootPending))
                {
                    rebootPending = false;
                }
                else
                {
                    if (dotNetRebootPending == ("1"))
                    {
                        rebootPending = true;
                    }
                    else
                    {
                        rebootPending = false;
                    }
                }

                return rebootPending;
            }
        }

        public static bool IsMachineUnderRebootPending { get; set; }

        public static bool PendingFileRenameOperationsExists
        {
            get
            {
                // Only the presence of the Windows pending-rename value matters, not its content.
                // Read errors are logged and treated as not pending.
                bool rebootPending = false;
                try
                {
                    RegistryKey localKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Session Manager");
                    if (localKey != null)
                    {
                        object value = localKey.GetValue("PendingFileRenameOperations");
                        if (value != null)
                        {
                            rebootPending = true;
                        }
                        localKey.Close();
                    }
                }
                catch (Exception e)
                {
                    SetupLog.Warn("IsMachineUnderRebootPending() Exception: " + e.ToString());
                }

                return rebootPending;
            }
        }

        public static bool DelayRebootPending()
        {
            // Returns true without touching the registry when no reboot is flagged. Otherwise it
            // returns whether a pending-rename value was actually moved.
            bool succeeded = true;
            if (IsMachineUnderRebootPending)
            {
                succeeded = DelayMachineRebootPending();
            }

            return succeeded;
        }

        public static bool WSManRebootPending { get; set; }

        public static bool GpmcInstallFailed { get; set; }
        public static string GpmcInstallErrorMessage { get; set; }
    
        private static bool DelayMachineRebootPending()
        {
            bool rebootPending = false;
            try
            {
                // Postpone  PendingFileRenameOperations
                RegistryKey localKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Session Manager", true);
                if (localKey != null)
                {
                    object value = localKey.GetValue("PendingFileRenameOperations");
                    if (value != null)
                    {
                        // The value is copied before the original is deleted, so its content is
                        // kept under the new name and nothing is lost if the delete fails.
                        localKey.SetValue("PendingFileRenameOperations1", value);
                        localKey.DeleteValue("PendingFileRenameOperations");
                        SetupLog.Info("DelayMachineRebootPending() - removed PendingFileRenameOperations");
                        rebootPending = true;
                    }
                    localKey.Close();
                }

                // Postpone our own registry entry - MW ..\Install
                localKey = Registry.LocalMachine.OpenSubKey(LANRITOR.Common.Utils.RegistryRedirectionFor64bitMode("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager\\Install"), true);
                if (localKey != null)
                {
                    // The product's own reboot-pending flag is written even when no Windows value
                    // was moved, but the return value reports only the move.
                    localKey.SetValue(CommonConst.OMNewInstallUI_RebootPending, 1);
                    localKey.Close();
                    SetupLog.Info("DelayMachineRebootPending() - added OMNewInstallUI_RebootPending");
                }
            }
            catch (Exception e)
            {
                SetupLog.Warn("DelayMachineUnderRebootPending() Exception: " + e.ToString());
            }

            return rebootPending;
        }
        #endregion
        #region account and server communication
        /// <summary>
        /// Generate MWService Account Name for Default radio option. .\ for workgroup and Domain\ for domain
        /// </summary>
        /// <returns></returns>
        private string GetDefaultMWServiceAccountName()
        {
            string defName = "MWService";
            // Example: on a domain machine with USERDOMAIN set to "CORP", the result is
            // "CORP\MWService"; on a workgroup machine it is "MWService".
            if (IsDomainMachine)
            {
                defName = Environment.GetEnvironmentVariable("USERDOMAIN") + "\\" + defName;
            }
            return defName;
        }

        private ConfigureOM CreateConfigureOMInstance()
        {
            // The three values are read through their lazy properties at creation, so later
            // changes to them do not reach an instance that already exists.
            ConfigureOM co = new ConfigureOM();
            co.SCMessagingUrl = this.SCMessagingUrl;
            co.MWServiceUserName = this.MWServiceUserName;
            co.MWServicePassword = this.MWServicePassword;

            return co;
        }
        #endregion
        #endregion

        #region private methods for validations
        /// <summary>
        /// It is on behalf of MW.OM.Process UpgradePath.cs contructor - if path is invalid, it causes exception
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool IsPathDriverLetterValid(string path)
        {
            // Compares the root against the names of ready drives, ignoring case. Example: "d:\"
            // matches drive "D:\", while a root on a drive that is not ready, or one that does not
            // exist, yields false.
            string directoryRoot = Path.GetPathRoot(path);
            bool matched = false;
            foreach (DriveInfo di in DriveInfo.GetDrives())
            {
                // Skip drives that are not ready (e.g. removable drives without media)
                if (di.IsReady)
                {
                    if (directoryRoot.Equals(di.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        matched = true;
                        break;
                    }
                }
            }
            return matched;
        }
        #endregion

        #region migration support
        private void HandleOmMigration()
        {
            // Runs only when an MWData database answers and its version has an upgrade path.
            // Otherwise Succeeded is left as it was and the fresh install goes ahead.
            if (MWDataExist && IsSupportedOmDBUpgrade(ExistMWDataVersion))
            {
                CurrentStatus = string.Format(_resourceManager.GetString("IDS_UpgradingDB"), ExistMWDataVersion);
                // The upgrade uses the default connection string, while InitConnectionString
                // prepares the configured one for later calls.
                string defaultConnectionString = OMHelper.BuildOMDefaultConnectionString();
                ConfigureOM.InitConnectionString(false);
                Succeeded = Midalin.MW.OMInstall.Business.UpgradeDatabase.UpgradeSQLExpress.ExeOMUpgrade(defaultConnectionString, "MWData");
                if (!Succeeded)
                {
                    this.FriendlyError = _resourceManager.GetString("IDS_FailedToUpgradeOMDB");
                }
            }
        }
        #endregion

        #region installation support
        /// <summary>
        /// Download component
        /// </summary>
        /// <param name="aComponent"></param>
        private void DownloadComponent(MWComponent aComponent)
        {
            string productName = aComponent.GetProductName();
            try
            {
                // Exceptions from Download are logged and treated as a failed download, so callers
                // only need to check Succeeded.
                this.CurrentStatus = String.Format("{0} {1}", _resourceManager.GetString("IDS_Downloading"), productName);

                this.Succeeded = aComponent.Download();
            }
            catch (Exception ex)
            {
                SetupLog.Fatal(string.Format("Exception occurred while downloading {0} - {1}", productName, ex.ToString()));
                this.Succeeded = false;
            }

            if (!this.Succeeded)
            {
                string errorMsg = "";
                errorMsg = aComponent.GetLastError();

                if (!String.IsNullOrEmpty(errorMsg))
                {
                    FriendlyError = errorMsg;
                }
                else
                {
                    FriendlyError = _resourceManager.GetString("IDS_UnknownError");
                }

                // For the main component, the generic error text is replaced by a formatted
                // message that embeds the raw component error, possibly empty, plus a hint about
                // the package.
                if (aComponent.GetType() == typeof(ComponentOnsiteManager))
                {
                    FriendlyError = string.Format(_resourceManager.GetString("IDS_FailedToDownloadOM"), errorMsg);
                    FriendlyError += Environment.NewLine;
                    FriendlyError += Environment.NewLine;
                    FriendlyError += _resourceManager.GetString("IDS_PleaseMakeSureOMPackageExists");
                    FriendlyError += Environment.NewLine;
                    FriendlyError += Environment.NewLine;
                }
                else
                {
                    FriendlyError += Environment.NewLine;
                    FriendlyError += Environment.NewLine;
                    FriendlyError += string.Format(_resourceManager.GetString("IDS_FailedToDownloadPleaseContact"), productName);
                }
            }
        }

        /// <summary>
        /// Configure component
        /// </summary>
        /// <param name="aComponent"></param>
        private void ConfigureComponent(MWComponent aComponent)
        {
            try
            {
                // An exception here counts as success, but an explicit false return from Configure
                // still stops the install loop.
                this.Succeeded = aComponent.Configure();
            }
            catch (Exception e)
            {
                SetupLog.Fatal(string.Format("Exception occurred while configuring {0} - {1}", aComponent.GetProductName(), e.ToString()));
                this.Succeeded = true; // ignore failure
            }
        }

        public void ConfigureAndRegisterOM()
        {
            // To avoid the issue where installation is completed, however "OM site exists on a machine that is not registered."
            CurrentStatus = this._resourceManager.GetString("IDS_ConfiguringWCFService");
            string err;

            SetupLog.Info("Saving the Primary Name in the MWExpertSystem.exe.Config file.");
            if (!ConfigurationHelper.SavePrimaryNameToMWExpertSystemConfig(Environment.MachineName, out err))
            {
                SetupLog.Fatal("Unexpected error saving the Primary Name in the MWExpertSystem.exe.Config file. Error: " + err);
                this.FriendlyError += Environment.NewLine;
                this.FriendlyError += this._resourceManager.GetString("IDS_FailedToSavePrimaryName");
            }

            SetupLog.Info("Saving the Data Server Name in the MWExpertSystem.exe.Config file.");
            if (!ConfigurationHelper.SaveDataServerNameToMWExpertSystemConfig(Environment.MachineName, out err))
            {
                this.FriendlyError += Environment.NewLine;
                this.FriendlyError += this._resourceManager.GetString("IDS_FailedToSaveDataServerName");
                SetupLog.Fatal("Unexpected error saving the Data Server Name in the MWExpertSystem.exe.Config file. Error: " + err);
            }

            // A temporary component is created only to apply hotfixes after the main install.
            ComponentOnsiteManager component = new ComponentOnsiteManager(PreferenceProvider, SupportProvider);
            component.HandleHotfix();

            ConfigureOM.InitConnectionString(false);
            Guid siteGUID = Midalin.MW.OM.DataAccess.DataBaseUtil.GetSiteGUID();
            Guid customerGUID;
            // The customer GUID becomes the installation ID only when the database has no site
            // GUID yet and CustomerGuid parses. Example: an empty site GUID with a valid
            // CustomerGuid sets it; a null or badly formed CustomerGuid leaves it unset.
            if (siteGUID.CompareTo(Guid.Empty) == 0 && Guid.TryParse(this.CustomerGuid, out customerGUID) == true)
            {
                ConfigurationHelper.SetInstallationID(customerGUID);
            }

            // Skipped for configuration, registration and upgrade, so only a new install with an
            // existing MWData database saves auto-scan again here.
            if (currentType != OMInstallManagerType.OMConfiguration
                && currentType != OMInstallManagerType.OMRegistration
                && currentType != OMInstallManagerType.OMManualUpgrade
                && MWDataExist)
            {
                SaveAutoScanSetting();
            }

            this.CurrentStatus = this._resourceManager.GetString("IDS_ConfiguringAccount");
            // Registration is attempted only after the service account is configured, and each
            // failure adds a hint to launch the matching utility.
            this.Succeeded = this.ConfigureMWServiceServiceAccount();

            if (!Succeeded)
            {
                this.FriendlyError += Environment.NewLine;
                this.FriendlyError += _resourceManager.GetString("IDS_LaunchConfigureOmUtility");
            }
            else
            {
                this.CurrentStatus = string.Format("{0} {1}", _resourceManager.GetString("IDS_Registering"), this.TitleOM);
                // RegisterOM assigns FriendlyError outright, so a registration outcome replaces
                // the name-saving warnings appended above.
                this.Succeeded = this.RegisterOM();
                if (!Succeeded)
                {
                    this.FriendlyError += Environment.NewLine;
                    this.FriendlyError += _resourceManager.GetString("IDS_LaunchRegisterOmUtility");
                }
            }

            ConfigureCertificate.Configure(isUpgrade: false, productVersionBeforeUpgrade: null);
        }


        private void InstallComponent(MWComponent aComponent, Process installProcess)
        {
            string productName = aComponent.GetProductName();
            // Installation exceptions are only logged. IsInstallOK decides the outcome in every
            // case, which is why it runs after the try block.
            this.CurrentStatus = String.Format("{0} {1}", _resourceManager.GetString("IDS_Installing"), productName);

            try
            {
                if (aComponent.GetType() == typeof(ComponentOnsiteManager))
                {
                    ComponentOnsiteManager oneComponent = aComponent as ComponentOnsiteManager;
                    // The main component is told whether MWData already exists. It never updates
                    // the static reboot flag, while other components can only turn it on, never
                    // clear it.
                    oneComponent.MWDBExists = MWDataExist;
                    oneComponent.Install(installProcess);
                }
                else
                {
                    aComponent.Install(installProcess);
                    if (!OmInstallManager.IsMachineUnderRebootPending)
                    {
                        OmInstallManager.IsMachineUnderRebootPending = aComponent.RequireReboot();
                    }
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal(string.Format("Exception occurred while installing {0} - {1}", productName, ex.ToString()));
            }

            this.Succeeded = aComponent.IsInstallOK();

            // WinInstall 5.0 and beyond, returning 3010 is ok - C:\Windows\Logs\Cbs\CbsPersist_yyyymmdd##.cab
            if (!Succeeded && (aComponent.GetType() == typeof(ComponentWindowsInstaller) && aComponent.RequireReboot()))
            {
                Succeeded = true;
            }

            // The component's own error comes first, followed by a blank line. The first matching
            // hint is then appended: reboot already pending, main or .NET component, pending file
            // renames on a non-canceled install, SQL Express named instance, or a generic
            // manual-install hint.
            if (!this.Succeeded)
            {
                //if install is canceled and the success is false and there is no error message, don't print the error 
                if (!String.IsNullOrEmpty(aComponent.GetLastError()))
                {
                    FriendlyError = aComponent.GetLastError();
                    FriendlyError += Environment.NewLine;
                    FriendlyError += Environment.NewLine;
                }


                if (OmInstallManager.IsMachineUnderRebootPending)
                {
                    FriendlyError += String.Format(_resourceManager.GetString("IDS_FailedToInstallWithRebootPending"), productName);
                }
                else if (aComponent.GetType() == typeof(ComponentOnsiteManager) || aComponent.GetType() == typeof(ComponentDotNet48))
                {
                    FriendlyError += _resourceManager.GetString("IDS_FailedToInstall") + " " + productName;
                }
                else if (!aComponent.IsInstallCanceled && OmInstallManager.PendingFileRenameOperationsExists)
                {
                    FriendlyError += string.Format(_resourceManager.GetString("IDS_FailedToInstallWithRebootPending"), productName);
                }
                else if (aComponent.GetType() == typeof(ComponentSqlExpress))
                {
                    FriendlyError += String.Format(_resourceManager.GetString("IDS_FixEnvironmentOrManuallyInstall"), productName);
                    FriendlyError += Environment.NewLine;
                    FriendlyError += String.Format(_resourceManager.GetString("IDS_MakeSureInstallNamedInstance"), RequiredComponentsCommon.OMDefaultSQLInstanceName);
                }
                else
                {
                    FriendlyError += String.Format(_resourceManager.GetString("IDS_FailedToInstallPleaseManuallyInstall"), productName);
                }
            }
        }
        #endregion

        #region startup validations
        public bool OnStartupValidationFatal(out string notOkError)
        {
            // Every check runs and appends its message, so the user sees all blocking problems at
            // once. Each message is preceded by two line breaks.
            notOkError = "";
            StringBuilder sb = new StringBuilder();
            bool isOK = true;
            bool instanceNameMatch = false;

            // The SQL checks run only when SQL Express is present. An instance name mismatch hides
            // the version check, and the leftover database-file check runs only when both pass.
            if (RequiredComponentsCommon.IsSQLExpressInstalled(out instanceNameMatch))
            {
                if (!instanceNameMatch)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Environment.NewLine);
                    sb.Append(string.Format(_resourceManager.GetString("IDS_UnableToSQLExpressStartService"), "MSSQL$" + RequiredComponentsCommon.OMDefaultSQLInstanceName));
                    isOK = false;
                }
                else if (!RequiredComponentsCommon.IsSQLExpressVersionOK())
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Environment.NewLine);
                    sb.Append(string.Format(_resourceManager.GetString("IDS_CheckKBMigrateOMFromPortal"), KBTitileMigrateOM) + " " + PortalURL);
                    SetupLog.Fatal("The Onsite Manager installer has detected a version of SQL Express that is not supported. Please check the Knowledge Base article \"" + KBTitileMigrateOM + "\" in Partner Portal.");
                    isOK = false;
                }
                else
                {
                    string dataPath = string.Empty;
                    if (!MWDataExist && DoesMWDataDBFileExist(out dataPath))
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append(string.Format(_resourceManager.GetString("IDS_DetectedMWDataDatabaseFiles"), dataPath));
                        isOK = false;
                    }
                }
            }

            // The local administrator check applies only to workgroup machines. Domain admin
            // rights are checked as a warning in OnStartupValidationWarning instead.
            if (!IsDomainMachine && !IsLocalAdministrator())
            {
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append(_resourceManager.GetString("IDS_NotLocalAdmin"));
                isOK = false;
            }

            if (!LANRITOR.Common.OSVersionHelper.IsSupportedOsForOM())
            {
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append(string.Format(_resourceManager.GetString("IDS_NotSupportedOsForOM"), this.TitleOM));
                isOK = false;
            }

            // Only the first matching condition is reported, in this order: disabled service, same
            // version installed, newer, obsolete, otherwise corrupted.
            if (IsOMInstalled)
            {
                if (IsServiceDisabled_MWExpertSystem)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Environment.NewLine);
                    sb.Append("MWExpertSystem");
                    sb.Append(_resourceManager.GetString("IDS_ServiceIsDisabled"));
                    isOK = false;
                }
                else if (IsServiceDisabled_OMNetworkService)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Environment.NewLine);
                    sb.Append("OMNetworkService");
                    sb.Append(_resourceManager.GetString("IDS_ServiceIsDisabled"));
                    isOK = false;
                }
                else if (IsThisOMInstalled)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Environment.NewLine);
                    sb.Append(_resourceManager.GetString("IDS_OMIsCurrentlyInstalled"));
                    isOK = false;
                }
                else if (IsNewerOM)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Environment.NewLine);
                    sb.Append(_resourceManager.GetString("IDS_NewerOMFound"));
                    isOK = false;
                }
                else if (IsObsoleteOM)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Environment.NewLine);
                    sb.AppendFormat(_resourceManager.GetString("IDS_ObsoleteOMFound"), "MW2011 (6.2.0)", this.TitleOM);
                    isOK = false;
                }
                else
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(Environment.NewLine);
                    sb.Append(_resourceManager.GetString("IDS_DetectedACorruptedOM"));
                    // This branch does not clear isOK, so the corrupted-install text is only
                    // logged unless another check fails and returns the whole text.
                    SetupLog.Warn(sb.ToString());
                }
            }

            if (IsDMInstalled)
            {
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append(_resourceManager.GetString("IDS_DMInstalled"));
                isOK = false;
            }

            Version existingDBVersion;
            bool migration = IsOMMigration(out existingDBVersion);
            // A same-version database is not fatal here; OnStartupHandleExistingMWDataDB turns it
            // into a yes/no question. Any other version without an upgrade path blocks setup.
            if (migration && !IsSupportedOmDBUpgrade(existingDBVersion) && !existingDBVersion.Equals(VersioningControl.GetCurrentRunningAssemblyFileVersion()))
            {
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append(string.Format(_resourceManager.GetString("IDS_DetectedMWDataNotSupported"), existingDBVersion.ToString()));
                isOK = false;
            }

            if (!isOK)
            {
                notOkError = sb.ToString();
            }

            return isOK;
        }

        public bool OnStartupValidationWarning(out string notOkWarning)
        {
            notOkWarning = "";
            StringBuilder sb = new StringBuilder();
            bool isOK = true;

            // Domain admin rights are required for new installs and configuration on domain
            // machines only.
            if (currentType == OMInstallManagerType.OMNewInstall || currentType == OMInstallManagerType.OMConfiguration)
            {
                if (IsDomainMachine && !IsDomainAdministrator())
                {
                    sb.AppendFormat(_resourceManager.GetString("IDS_NotDomainAdmin"), Environment.GetEnvironmentVariable("USERDOMAIN"));
                    isOK = false;
                }
            }

            if (currentType == OMInstallManagerType.OMNewInstall)
            {
                string availableMemory;
                string availableSpeed = "";
                // The || short-circuits. When memory fails, the clock is never queried,
                // availableSpeed stays empty, and its log line is skipped.
                if (!IsMemoryOK(out availableMemory) || !IsClockSpeedOK(out availableSpeed))
                {
                    SetupLog.Warn(string.Format("Total Physical Memory: {0} GB.", availableMemory));
                    if (!string.IsNullOrEmpty(availableSpeed))
                    {
                        SetupLog.Warn(string.Format("Max Clock Speed: {0} GHz.", availableSpeed));
                    }

                    if (sb.Length > 0)
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);
                    }

                    sb.AppendFormat(_resourceManager.GetString("IDS_NotOKSystemRequirement"), Environment.GetEnvironmentVariable("USERDOMAIN"));
                    isOK = false;
                }
            }

            if (!isOK)
            {
                notOkWarning = sb.ToString();
            }

            return isOK;
        }

        public bool OnStartupHandleExistingMWDataDB(out string yesNoQuestion)
        {
            yesNoQuestion = "";
            bool askUser = false;
            Version existingDBVersion;
            bool migration = IsOMMigration(out existingDBVersion);

            // The same-version case is tested first. A database can match both tests, and it then
            // gets the same-version question.
            if (migration && existingDBVersion.Equals(VersioningControl.GetCurrentRunningAssemblyFileVersion()))
            {
                yesNoQuestion = string.Format(_resourceManager.GetString("IDS_DetectedMWDataSupportedSameVersion"), existingDBVersion.ToString());
                SetupLog.Info(yesNoQuestion);
                askUser = true;
            }
            else if (migration && IsSupportedOmDBUpgrade(existingDBVersion))
            {
                yesNoQuestion = string.Format(_resourceManager.GetString("IDS_DetectedMWDataSupported"), existingDBVersion.ToString());
                SetupLog.Info(yesNoQuestion);
                askUser = true;
            }

            return askUser;
        }

        public bool OnStartupValidateDestinationPath(out string notOkError)
        {
            notOkError = "";
            StringBuilder sb = new StringBuilder();
            // Rebuilds the shared component list. Components without a destination are skipped, an
            // empty destination reports the product name, and a bad root reports the folder
            // itself.
            this.GenerateMWComponentList();

            foreach (var c in this.components)
            {
                string destinationFolder = c.GetDestinationFolder();
                if (destinationFolder != null)
                {
                    if (destinationFolder.Length == 0)
                    {
                        sb.Append(Environment.NewLine);
                        sb.AppendFormat(_resourceManager.GetString("IDS_InvalidPath"), c.GetProductName());
                    }
                    else
                    {
                        string pathRoot = Path.GetPathRoot(destinationFolder);
                        if (string.IsNullOrEmpty(pathRoot) || !IsPathDriverLetterValid(pathRoot))
                        {
                            sb.Append(Environment.NewLine);
                            sb.AppendFormat(_resourceManager.GetString("IDS_InvalidPath"), destinationFolder);
                        }
                    }
                }
            }

            notOkError = sb.ToString();
            return notOkError.Length == 0;
        }

        public bool IsDiskSpaceOK_Warning(out string notOkError)
        {
            bool isOK = true;
            notOkError = "";
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append(_resourceManager.GetString("IDS_EnoughSpaceMustAvailable"));
                double requiredSpace = 0.0;
                foreach (DriveInfo di in DriveInfo.GetDrives())
                {
                    try
                    {
                        if (di.IsReady)
                        {
                            // Three integer divisions truncate to whole gigabytes. Example: 5.9 GB
                            // free becomes 5, so a requirement of 5.5 is reported as too large.
                            long availableSpace = di.AvailableFreeSpace;
                            availableSpace /= 1024;
                            availableSpace /= 1024;
                            availableSpace /= 1024;
                            requiredSpace = GetTotalRequiredDiskSpace(di.Name);
                            // Drives that no component installs to have a requirement of 0 and are
                            // never reported.
                            if (requiredSpace > 0.0 && requiredSpace > Convert.ToDouble(availableSpace))
                            {
                                sb.Append(Environment.NewLine);
                                sb.AppendFormat(_resourceManager.GetString("IDS_DiskSpaceNotOK"), di.Name, string.Format("{0:N1}", requiredSpace.ToString()), string.Format("{0:N1}", availableSpace.ToString()));
                                isOK = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one drive is logged and the loop continues with the next,
                        // so one broken drive cannot hide the result for the others.
                        SetupLog.Warn("foreach AvailableFreeSpace() waringing: " + ex);
                        if (di != null)
                        {
                            SetupLog.Warn("AvailableFreeSpace() drive name: " + di.Name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn("AvailableFreeSpace() waringing: " + ex);
            }

            if (!isOK)
            {
                notOkError = sb.ToString();
            }

            return isOK;
        }

        public bool IsSCMessagingURLValid(string scMessagingUrl, out string friendlyError)
        {
            bool isValid = true;
            friendlyError = "";
            // A URL containing "/SCMessaging" after its first character is accepted without
            // contacting the server. Otherwise IsCommunicationOK decides, and on failure its error
            // text is replaced by a fixed example message.
            if (scMessagingUrl.IndexOf("/SCMessaging", StringComparison.OrdinalIgnoreCase) <= 0 && !IsCommunicationOK(scMessagingUrl, out friendlyError))
            {
                SetupLog.Fatal(string.Format("Failed to communicate to Service Center - {0}.", friendlyError));
                isValid = false;
                friendlyError = _resourceManager.GetString("IDS_InvalidSCMessagingUrlWithExample")
                    + Environment.NewLine + "http://www.example.com/SCMessaging"
                    + Environment.NewLine + "https://203.0.113.30/SCMessaging";
            }

            return isValid;
        }

        public bool IsMWServiceUserNameValid(string userName)
        {
            bool isValid = true;
            string strErr;
            string domainRole = "";
            bool isPartOfDomain = OMEnvironment.IsPartOfDomain(ref domainRole, out strErr);
            if (!isPartOfDomain)
            {
                string[] parts = userName.Split(new char[] { '\\' });
                if (parts.Length == 2)
                {
                    if (parts[0] != "." && !parts[0].Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                    {
                        isValid = false;
                        SetupLog.Fatal("A domain account is now allowed on a workgroup machine.");
                    }
                }
            }

            return isValid;
        }

        public bool IsMWServicePasswordValid(string password, string username, out string friendlyError)
        {
            bool isValid = true;
            friendlyError = "";
            // Strength is enforced only for a new local account on a workgroup machine. The
            // recommendation line is appended whenever the check runs, even when the password
            // passes.
            if (!IsDomainMachine && !MWServiceAccount.DoesMWServiceAccountExist(username))
            {
                isValid = IsStrongPassword(password, out friendlyError);
                friendlyError = friendlyError + Environment.NewLine;
                friendlyError = friendlyError + _resourceManager.GetString("IDS_RecommandedStrongPassword");
            }

            return isValid;
        }

        private bool IsStrongPassword(string password, out string friendlyError)
        {
            bool isStrong = true;
            friendlyError = "";

            // Anything shorter than 7 characters is rejected immediately with the length message.
            if (password.Length < 7)
            {
                friendlyError = _resourceManager.GetString("IDS_PasswordInvalidLength");
                isStrong = false;
                return isStrong;
            }

            // The regex requires at least one digit, one lowercase letter, one uppercase letter
            // and one character from its special class. In that class ",-/" is a range that also
            // covers '.'.
            string pattern = "^.*(?=.{7,})(?=.*\\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[@'#.$;%^&+=!\"()*,-/:<>?]).*$";
            Regex regex = new Regex(pattern);
            if (!regex.IsMatch(password))
            {
                bool hasUpper = false;
                bool hasLower = false;
                bool hasNumber = false;
                // When the regex fails, this separate special-character set is checked, then
                // upper, lower and digit in that order, and the first one missing gives the
                // message. Example: "Passw0rd" has no character from this set and gets the special
                // message. "Abc_def1" fails the regex, since '_' is not in its class, but passes
                // every fallback check and is accepted.
                string specialChars = "!@#$%^&~`(-){}_\".'";

                if (password.IndexOfAny(specialChars.ToCharArray()) == -1)
                {
                    friendlyError = _resourceManager.GetString("IDS_PasswordInvalidSpecial");
                    isStrong = false;
                    return isStrong;
                }

                foreach (char ch in password)
                {
                    if (!hasUpper)
                    {
                        hasUpper = char.IsUpper(ch);
                    }
                    if (!hasLower)
                    {
                        hasLower = char.IsLower(ch);
                    }
                    if (!hasNumber)
                    {
                        hasNumber = char.IsNumber(ch);
                    }
                }

                if (!hasUpper)
                {
                    friendlyError = _resourceManager.GetString("IDS_PasswordInvalidUppercase");
                    isStrong = false;
                    return isStrong;
                }

                if (!hasLower)
                {
                    friendlyError = _resourceManager.GetString("IDS_PasswordInvalidLowercase");
                    isStrong = false;
                    return isStrong;
                }

                if (!hasNumber)
                {
                    friendlyError = _resourceManager.GetString("IDS_PasswordInvalidNumeric");
                    isStrong = false;
                    return isStrong;
                }
            }

            return isStrong;
        }

        public SCOmInstallCheckResponse CheckForExistingOMInstallation()
        {
            SCOmInstallCheckResponse response = new SCOmInstallCheckResponse();
            try
            {
                // Returns an empty response, meaning no conflict, when no VAR name or no usable
                // GUID is available. Exceptions are logged and whatever response exists at that
                // point is returned.
                if (string.IsNullOrEmpty(VarDomainName))
                {
                    SetupLog.Info("Skip the check for existing OM installation since VAR name is not available");
                    return response;
                }

                Guid omGuid = Guid.Empty;
                // The database site GUID is preferred and CustomerGuid is the fallback. A
                // CustomerGuid that is not a valid GUID throws inside the try and is only logged.
                if (MWDataExist)
                {
                    omGuid = Midalin.MW.OM.DataAccess.DataBaseUtil.GetSiteGUID();
                    if (omGuid.CompareTo(Guid.Empty) == 0)
                    {
                        if (string.IsNullOrEmpty(CustomerGuid))
                        {
                            return response;
                        }
                        omGuid = new Guid(CustomerGuid);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(CustomerGuid))
                    {
                        return response;
                    }
                    omGuid = new Guid(CustomerGuid);
                }

                string machineGuid = LANRITOR.Common.Utils.GetMachineGuidFromRegistry();
                if (string.IsNullOrEmpty(machineGuid))
                {
                    MachineGuid = Guid.NewGuid();
                }
                else
                {
                    MachineGuid = new Guid(machineGuid);
                }

                // Sets the shared static AdminProxy from the URL stored in preferences rather than
                // from the SCMessagingUrl property.
                AdminProxy.CurrentAdminProxy = new LANRITOR.SetupWCFfProxy.SetupAdminProxy(PreferenceProvider.SCMessagingUrl);
                IOMInstallerServiceV8 service = AdminProxy.CurrentAdminProxy.GetInstallerService();
                OMInstallCheckAgent checkAgent = new OMInstallCheckAgent();
                checkAgent.OMGuid = omGuid;
                checkAgent.InstallMachineGuid = MachineGuid;
                checkAgent.InstallMachineName = Environment.MachineName;
                checkAgent.VarCode = VarDomainName;
                response = service.CheckOmInstall(checkAgent);

                // An existing site name from the SC becomes the default site name for the rest of
                // the process.
                if (response != null && !string.IsNullOrEmpty(response.ExistingOMSiteName))
                {
                    OnsiteManagerDefaultName = response.ExistingOMSiteName;
                    SetupLog.Info("Default site name is changed to " + response.ExistingOMSiteName);
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("CheckForExistingOMInstallation() exception: " + ex);
            }

            return response;
        }

        public string ConstructSCOmInstallCheckResponse(SCOmInstallCheckResponse scCheck)
        {
            // Null names become empty strings, so the four resource templates can always be
            // formatted.
            string machineName = string.IsNullOrEmpty(scCheck.ExistingInstallMachineName) ? string.Empty : scCheck.ExistingInstallMachineName;
            string siteName = string.IsNullOrEmpty(scCheck.ExistingOMSiteName) ? string.Empty : scCheck.ExistingOMSiteName;
            var resources = global::MWInstallManager.OMInstallUI.Assets.ResourceWrapper.FinishedControlResourceManager;

            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format(resources.GetString("ScVerificationConcentMsg1"), machineName, siteName));
            sb.AppendLine();
            sb.AppendLine();
            sb.Append(string.Format(resources.GetString("ScVerificationConcentMsg2"), machineName));
            sb.AppendLine();
            sb.Append(resources.GetString("ScVerificationConcentMsg3"));
            sb.AppendLine();
            sb.AppendLine();
            sb.Append(string.Format(resources.GetString("ScVerificationConcentMsg4"), siteName));
            return sb.ToString();
        }
        #endregion

        #region public static members

        public static Version ExistMWDataVersion
        {
            get
            {
                // MWDataExist usually fills the version already. This query runs only when the
                // database answers but the version is still unset, and a read error leaves it
                // null.
                if (MWDataExist && (existMWDataVersion == null))
                {
                    string connectionString = "Integrated Security=SSPI;Initial Catalog=MWData;Data Source=.\\LPIMWOMEXPRESS";
                    using (SqlConnection sqlConnection = new SqlConnection(connectionString)) // Integrated security
                    {
                        try
                        {
                            sqlConnection.Open();

                            Midalin.MW.OM.DataAccess.SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(connectionString, LANRITOR.DataAccess.Sql.DatabaseType.MWOMExpress);
                            Midalin.MW.OM.DataAccess.SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(connectionString, LANRITOR.DataAccess.Sql.DatabaseType.MWOMExpress);
                            string sVersionNumber = Midalin.MW.OM.DataAccess.OMCommonDataProvider.GetValueFromMWConfig("VersionNumber");
                            string sBuildNumber = Midalin.MW.OM.DataAccess.OMCommonDataProvider.GetValueFromMWConfig("BuildNumber");
                            // Example: VersionNumber "1.2" and BuildNumber "3" give Version 1.2.3.
                            // A value that is not a version throws and is logged.
                            string sVer = sVersionNumber + "." + sBuildNumber;
                            SetupLog.Info("ExistMWDataVersion: " + sVer);
                            existMWDataVersion = new Version(sVer);
                        }
                        catch (Exception mEx)
                        {
                            SetupLog.Fatal("ExistMWDataVersion exception: " + mEx.ToString());
                            existMWDataVersion = null;
                        }
                    }
                }

                return existMWDataVersion;
            }
        }

        #region for validations
        public static bool IsOMMigration(out Version existingDBVersion)
        {
            existingDBVersion = new Version();
            bool migration = false;

            // A migration means the database exists while no installed product is detected. The
            // returned version can be null when reading it failed.
            if ((IsOMInstalled == false) && MWDataExist)
            {
                migration = true;
                existingDBVersion = OmInstallManager.ExistMWDataVersion;
            }

            return migration;
        }

        public static bool MWDataExist
        {
            get
            {
                // Probed once per process. Any connection failure counts as no database, and a
                // later start of SQL Express is not noticed.
                if ((mwDataExist == null))
                {
                    mwDataExist = false;
                    string connectionString = "Integrated Security=SSPI;Initial Catalog=MWData;Data Source=.\\LPIMWOMEXPRESS";
                    using (SqlConnection sqlConnection = new SqlConnection(connectionString)) // Integrated security
                    {
                        try
                        {
                            sqlConnection.Open();
                            mwDataExist = true;

                            if (existMWDataVersion == null)
                            {
                                Midalin.MW.OM.DataAccess.SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(connectionString, LANRITOR.DataAccess.Sql.DatabaseType.MWOMExpress);
                                string versionNum = Midalin.MW.OM.DataAccess.OMCommonDataProvider.GetValueFromMWConfig("VersionNumber");
                                string buildNum = Midalin.MW.OM.DataAccess.OMCommonDataProvider.GetValueFromMWConfig("BuildNumber");
                                // When either config value is missing, the version becomes 0.0, so
                                // the existence check still succeeds.
                                if (!String.IsNullOrEmpty(versionNum) && !String.IsNullOrEmpty(buildNum))
                                {
                                    string sVer = versionNum + "." + buildNum;
                                    SetupLog.Info("ExistMWDataVersion: " + sVer);
                                    existMWDataVersion = new Version(sVer);
                                }
                                else
                                {
                                    existMWDataVersion = new Version();
                                }
                            }
                        }
                        catch
                        {
                            mwDataExist = false;
                        }
                    }
                }

                return mwDataExist.Value;
            }

        }

        public static bool IsServiceDisabled_MWExpertSystem
        {
            get
            {
                return SetupHelper.IsServiceDisabled("MWExpertSystem");
            }
        }

        public static bool IsServiceDisabled_OMNetworkService
        {
            get
            {
                return SetupHelper.IsServiceDisabled("OMNetworkService");
            }
        }

        /// <summary>
        ///  Normal = Successfully registered state
        /// </summary>
        public static bool IsOMInstalled
        {
            get
            {
                // Installed means the expert-system service exists and the machine is not the
                // other kind detected by IsOML; IsDMInstalled covers the opposite case.
                return SetupHelper.DoesWindowServiceExist(CommonConst.SerivceNameMWExpertSystem)
                    && !OMHelpers.IsOML();
            }
        }
        public static bool IsThisOMInstalled
        {
            get
            {
                return SetupHelper.IsThisOMInstalled();
            }
        }

        public static bool IsOMUpgrade
        {
            get
            {
                // An upgrade needs an installed product of a different build whose version is at
                // least the minimum supported and lower than the running assembly. The answer is
                // cached for the process.
                if (isOMUpgrade == null)
                {
                    isOMUpgrade = false;
                    // OM is installed
                    // != current OM
                    if (IsOMInstalled && !IsThisOMInstalled && (ExistingOmAppVersion != null) && (ExistingOmAppVersion >= new Version(OMHelper.MinimumVersionForOmUpgrade)) && (ExistingOmAppVersion < VersioningControl.GetCurrentRunningAssemblyFileVersion()))
                    {
                        isOMUpgrade = true;
                    }
                }

                return isOMUpgrade.Value;
            }
        }

        public static bool IsObsoleteOM
        {
            get
            {
                // Obsolete means the installed version is below the minimum upgradable version. An
                // unknown version counts as not obsolete.
                if (isObsoleteOM == null)
                {
                    isObsoleteOM = false;
                    // OM is installed
                    if (IsOMInstalled && (ExistingOmAppVersion != null) && (ExistingOmAppVersion < new Version(OMHelper.MinimumVersionForOmUpgrade)))
                    {
                        isObsoleteOM = true;
                    }
                }

                return isObsoleteOM.Value;
            }
        }

        public static bool IsNewerOM
        {
            get
            {
                // Newer means the installed version is above the running assembly's version,
                // cached once per process.
                if (isNewerOM == null)
                {
                    isNewerOM = false;
                    // OM is installed
                    if (IsOMInstalled && (ExistingOmAppVersion != null) && (ExistingOmAppVersion > VersioningControl.GetCurrentRunningAssemblyFileVersion()))
                    {
                        isNewerOM = true;
                    }
                }

                return isNewerOM.Value;
            }
        }

        public static bool IsDMInstalled
        {
            get
            {
                return SetupHelper.DoesWindowServiceExist(CommonConst.SerivceNameMWExpertSystem)
                    && OMHelpers.IsOML();
            }
        }

        private static bool IsSupportedOmDBUpgrade(Version existingDBVersion)
        {
            bool supported = false;

            // Supported only when the upgrade path returns an upgrade script for this exact
            // version string. The current version is not supported here and is only logged at Info
            // level, not as an error.
            UpgradePath up = new UpgradePath(DBProductInitial.SQLEXPRESS);
            string upgradeXmlPart = up.GetDBUpgradeXmlPathForSQL(existingDBVersion.ToString());
            if (!String.IsNullOrEmpty(upgradeXmlPart))
            {
                supported = true;
            }
            else
            {
                supported = false;
                if (existingDBVersion == VersioningControl.GetCurrentRunningAssemblyFileVersion())
                {
                    SetupLog.Info("OM Migration - Existing OM Database version is " + existingDBVersion.ToString());
                }
                else
                {
                    SetupLog.Fatal("OM Database version " + existingDBVersion.ToString() + " is not supported by current database upgrade.");
                }
            }

            return supported;
        }

        /// <summary>
        /// Check for Memory and CPU, not HDD
        /// </summary>
        /// <param name="availableSpaceInGB"></param>
        /// <returns></returns>
        public static bool IsMemoryOK(out string availableSpaceInGB)
        {
            availableSpaceInGB = "";
            bool ret = true;
            // The threshold and TotalPhysicalMemory are both in bytes. Example: a machine
            // reporting 1073741824 bytes fails and reports "1.0", since bytes are divided by 1024
            // three times.
            const long minReqMemRAM = 1610612736L;
            ManagementObjectSearcher Search = new ManagementObjectSearcher("root\\CIMV2",
            "SELECT TotalPhysicalMemory FROM Win32_ComputerSystem");
            // Only the first WMI result is examined; the break leaves the loop after one row.
            foreach (ManagementObject ReturnInfo in Search.Get())
            {
                Int64 cbMemRam = Convert.ToInt64(ReturnInfo["TotalPhysicalMemory"]);

                if (minReqMemRAM > cbMemRam)
                {
                    SetupLog.Warn("Required memory: " + minReqMemRAM);
                    SetupLog.Warn("Available memory: " + cbMemRam);
                    ret = false;
                }

                double dSpace = cbMemRam / 1024.0;
                dSpace /= 1024;
                dSpace /= 1024;
                availableSpaceInGB = String.Format("{0:N1}", dSpace);
                break;
            }

            return ret;
        }

        /// <summary>
        /// Check for Memory and CPU, not HDD
        /// </summary>
        /// <param name="availableSpeedInGHz"></param>
        /// <returns></returns>
        public static bool IsClockSpeedOK(out string availableSpeedInGHz)
        {
            availableSpeedInGHz = "";
            bool ret = true;
            // MaxClockSpeed from WMI is in MHz and is divided by 1000 to compare in GHz. Example:
            // 1800 gives "1.80", which is below 2, so the check fails. Only the first processor
            // row is read.
            const double g_dMinClock = 2;

            ManagementObjectSearcher Search = new ManagementObjectSearcher("root\\CIMV2",
            "SELECT MaxClockSpeed FROM Win32_Processor");
            foreach (ManagementObject ReturnInfo in Search.Get())
            {
                Int32 clockSpeed = Convert.ToInt32(ReturnInfo["MaxClockSpeed"]);

                double dClockSpeed = clockSpeed / 1000.0;
                availableSpeedInGHz = String.Format("{0:N2}", dClockSpeed);
                if (g_dMinClock > dClockSpeed)
                {
                    SetupLog.Warn("Required Clock Speed: " + g_dMinClock.ToString());
                    SetupLog.Warn("Available Clock Speed: " + clockSpeed);
                    ret = false;
                }
                break;
            }

            return ret;
        }

        public static bool IsLocalAdministrator()
        {
            return LANRITOR.Setup.UserAccount.IsAdministrator();
        }

        public static bool IsDomainAdministrator()
        {
            return LANRITOR.Setup.UserAccount.IsDomainAdministrator();
        }

        private bool DoesMWDataDBFileExist(out string dataPath)
        {
            bool exist = false;
            dataPath = "";
            try
            {
                // Finds the folder holding the master database files. Leftover MWData data or log
                // files in that folder mean an earlier database was detached or left behind. Any
                // error is logged and reported as no files.
                string sqlString = "select physical_name from sys.master_files where name = 'master'";
                string connectionString = "Integrated Security=SSPI;Initial Catalog=master;Data Source=.\\LPIMWOMEXPRESS";
                SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(connectionString, LANRITOR.DataAccess.Sql.DatabaseType.MWOMExpress);

                Midalin.MW.OM.DataAccess.ParameterizedQuery pq = new Midalin.MW.OM.DataAccess.ParameterizedQuery(sqlString);
                object masterPath = Midalin.MW.OM.DataAccess.SqlHelperGeneric.ExecuteScalar(pq);
                if (masterPath != null)
                {
                    dataPath = Path.GetDirectoryName(masterPath.ToString());

                    string mdfFile = Path.Combine(dataPath, "MWData.mdf");
                    string logFile = Path.Combine(dataPath, "MWData_log.LDF");
                    if (File.Exists(mdfFile) || File.Exists(logFile))
                    {
                        exist = true;
                    }
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn("DoesMWDataDBFileExist() Exception: " + ex.ToString());
            }

            return exist;
        }

        #endregion

        #region member variables
        public static String KBTitileMigrateOM = "How to migrate an Onsite Manager";
        public static String PortalURL = "https://kb.vendor.example/upgrading-microsoft-sql-server-express/";
        static Version existingOmAppVersion = null;
        static string onsiteManagerName = null; // Support loading from registry
        #endregion

        #region member variables for validations        

        static bool? mwDataExist = null;
        static Version existMWDataVersion = null;

        static bool? isOMUpgrade = null;
        static bool? isObsoleteOM = null;
        static bool? isNewerOM = null;
        #endregion

        #endregion

        /// <summary>
        /// The numeric values decide the order in which GenerateMWComponentList adds components,
        /// and so the install order. Every value needs a case there, or list generation throws.
        /// </summary>
        enum EComponentType
        {
            DotNet4 = 2,
            WindowsInstaller = 5,
            SqlExpress = 6,
            PowerShell = 7,
            SqlTool = 8,
            WSMan = 9,
            Gpmc = 10,
            OM = 11,
        }
    }
}
