/*
 * Installs or upgrades either a Device Manager (SQL CE database) or an Onsite Manager (SQL Server
 * database). InstallNow fixes the package type, runs a new-install or upgrade prerequisite phase,
 * fetches and unpacks the secondary package from the CDN, installs or upgrades the MSI with backup
 * and rollback, and then applies any hotfix. A failing step returns false and ends the run, except
 * that after a hotfix failure the desktop is still launched. OnFinally runs on every path to
 * report to the central service and clean up. Steps share InstallStatus, ErrorCode, FriendlyError
 * and LastInstallationError, which decide what is reported and whether anything is uninstalled.
 */
#region
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.OMHotfix;
using Midalin.MW.Install.Business.PreUpgrade;
using Midalin.MW.OM.Business.Common;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OMInstall.Business;
using Midalin.MW.OMInstall.Business.PreUpgrade;
using Midalin.MW.OMInstall.Business.UpgradeDatabase;
using LANRITOR.Common;
using LANRITOR.Common.OMInstall;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Setup;
using Microsoft.Win32;
using MWInstallManager.Cdn;
using MWInstallManager.DMInstaller;
using MWInstallManager.OMInstall;
using MWInstallManager.RebootHandling;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Xml;
#endregion

namespace MWInstallManager
{
    /// <summary>
    /// Holds the state of a single run. The constructor only sets defaults. The package type, file
    /// names, URL, domain and customer are filled in by InitInstallInstance and the prerequisite
    /// phase, so most members mean something only after InstallNow has started. Callers read the
    /// public result properties after InstallNow returns, and CurrentInstallStatus holds the text
    /// of whichever phase is running.
    /// </summary>
    public class Install
    {
        /// <summary>
        /// Stays empty until InitOMSQLConnection resolves it. Once set, it is reused on every later
        /// call, so the string chosen first stays in force for the rest of the run.
        /// HandleOMMsiSilentUpgrade reads a fresh string for its database upgrade instead of using
        /// this one.
        /// </summary>
        private string _strConnectionString = "";
        /// <summary>
        /// Holds the progress text for display, and each phase overwrites it. OnFinally also builds
        /// the auto-uninstall message through this field, so at the end it can hold the error, a
        /// line break and the uninstalling notice.
        /// </summary>
        private string _strCurrentInstallStatus = "";
        private string _strMWProductName = "";
        private string _strMsiFileName = "";
        private string _strMsiFullPath = "";
        private string _strMsiPakcageDescription = "";
        private string _strMsiLogFileName = "";
        /// <summary>
        /// Set by InstallNow's catch and by a failed secondary download or unzip. OnFinally reads
        /// it only when deciding whether to uninstall a failed new Device Manager. When it is true,
        /// the machine is left as it is.
        /// </summary>
        private bool isUnexpectedException = false;
        private IMWSettingProvider _MWSettingProvider = null;
        private ConfigureOML _configOML = null;
        private MWInstallResourceManager _resourceManager = null;
        private bool _bMsiSetupExist;
        private bool _bMsiInstalled;
        /// <summary>
        /// Has four effects. It gives a new install the Device Manager type, and it keeps the
        /// progress text unchanged while the report is sent. It keeps FriendlyError when the final
        /// report fails, logging the failure instead. It also stops LaunchOMDesktop from starting
        /// the desktop process.
        /// </summary>
        private bool _bIsSilentNewInstall = false;
        /// <summary>
        /// Neither provider exists until the properties below build it on first use. Each takes
        /// SCMessagingURL and IsOML as they are at that moment, so a later change to those fields
        /// does not reach an instance that already exists.
        /// </summary>
        CdnPackageProviderHotfix cdnHotfixProvider;
        CdnPackageProviderSecondary cdnSecondaryProvider;

        /// <summary>
        /// The message fields start empty rather than null because OnFinally reads
        /// FriendlyError.Length on the failure path. ErrorCode starts at None, which lets OnFinally
        /// put in its unknown-error code when a failing step set no code of its own.
        /// </summary>
        public Install(IMWSettingProvider mwSettingProvider, bool bIsUpgrade, bool isManualDMNewInstall)
        {
            _resourceManager = new MWInstallResourceManager();
            _MWSettingProvider = mwSettingProvider;
            _configOML = new ConfigureOML(mwSettingProvider);
            FriendlyError = "";
            VarDomainName = "";
            LastInstallationError = "";
            ErrorCode = InstallPackageErrorCode.None;
            InstallStatus = OMInstallStatus.Success;
            // One of the two flags that allow a new install at all. In OnFinally it also blocks
            // the automatic uninstall after a failed new install.
            ManualDMNewInstall = isManualDMNewInstall;

            IsUpgrade = bIsUpgrade;
        }
        /// <summary>
        /// Returns true only when .NET 4.8 is present afterwards. If the .NET installer asks for a
        /// reboot, the result is false with RequireReboot. If the resume launcher cannot be
        /// installed, that drops to Warning because the install will not continue by itself after
        /// the reboot.
        /// </summary>
        private bool HandleDotNetInstallation()
        {
            bool bRet = false;
            // When the check already passes, nothing else runs and no status field changes, so
            // whatever status the caller had survives.
            if (CheckDotNetVersion.IsDotNet4OKForOM())
            {
                SetupLog.Info(String.Format("{0} is already installed.", ".NET Framework 4.8"));
                bRet = true;
            }
            else
            {
                // The component object does the download, the install and the reboot and error
                // checks. This method only turns their results into status fields and messages.
                OMInstall.ComponentDotNet48 cDotNetFramework = new MWInstallManager.OMInstall.ComponentDotNet48(Midalin.MW.Install.Business.Component.MWComponent.CreatePreferenceProvider(), Midalin.MW.Install.Business.Component.MWComponent.CreateSupportProvider());
                string dotNetProductName = cDotNetFramework.GetProductName();

                SetupLog.Info(String.Format("{0} is not installed. Downloading and installing...", dotNetProductName));
                _strCurrentInstallStatus = String.Format("{0} {1}", _resourceManager.GetString("IDS_Downloading"), cDotNetFramework.GetProductName());
                // A false result skips the install and falls to the Error branch at the end of
                // this method.
                bool bDownloaded = cDotNetFramework.Download();
                if (bDownloaded)
                {
                    // The Process object is handed to the component's Install call. This method
                    // neither starts it nor waits on it.
                    Process process = new Process();
                    _strCurrentInstallStatus = String.Format("{0} {1}", _resourceManager.GetString("IDS_Installing"), cDotNetFramework.GetProductName());
                    cDotNetFramework.Install(process);
                    // The reboot check comes before the version check. When a reboot is pending,
                    // the method returns false without reading the .NET version again. The caller
                    // then ends the run with RequireReboot and its code, which OnFinally reports.
                    if (cDotNetFramework.RequireReboot())
                    {
                        InstallStatus = OMInstallStatus.RequireReboot;
                        ErrorCode = InstallPackageErrorCode.DotNetFramework4RequireReboot;
                        FriendlyError = string.Format(_resourceManager.GetString("IDS_RequiresReboot"), dotNetProductName);
                        LastInstallationError = string.Format(".NET 4.8 installation requires a reboot. Please reboot the machine and restart the installation process.");

                        if (!MWInstallLauncherUpgrade.InstallMWInstalllauncher())
                        {
                            InstallStatus = OMInstallStatus.Warning;
                            ErrorCode = InstallPackageErrorCode.DotNetFramework4CannotAutoResume;
                            FriendlyError = string.Format(_resourceManager.GetString("IDS_RequiresReboot_CannotAutoResume"), dotNetProductName);
                            LastInstallationError = string.Format("installation requires a reboot. Please log on to the machine and reboot it, and then restart the installation process.");
                        }

                        bRet = false;
                    }
                    else
                    {
                        // The version is checked again instead of trusting the installer's result,
                        // so a silent failure is still caught.
                        bRet = CheckDotNetVersion.IsDotNet4OKForOM();
                        if (bRet)
                        {
                            InstallStatus = OMInstallStatus.Success;
                            SetupLog.Info(String.Format("{0} installation succeeded.", dotNetProductName));
                        }
                        else
                        {
                            InstallStatus = OMInstallStatus.Error;
                            ErrorCode = InstallPackageErrorCode.DotNetFramework4Failed;
                            // The component's own last error becomes the user text, while
                            // LastInstallationError points the reader to the .NET setup log on the
                            // machine.
                            FriendlyError = cDotNetFramework.GetLastError();
                            LastInstallationError = String.Format("{0} installation failed. Please login to the machine and check DotNet48SetupLog.html.", dotNetProductName);
                            SetupLog.Info(LastInstallationError);
                        }
                    }
                }
                else
                {
                    // An Error status from here keeps OnFinally from uninstalling a new Device
                    // Manager. It also keeps a new install without an OMGuid from being reported,
                    // because SendInstallInfoToSC skips that case.
                    InstallStatus = OMInstallStatus.Error;
                    ErrorCode = InstallPackageErrorCode.DotNetFramework4Failed;
                    FriendlyError = String.Format("{0} {1}", _resourceManager.GetString("IDS_FailedToDownload"), dotNetProductName);
                    LastInstallationError = String.Format("Failed to download {0}. Please login to the machine and install it manually.", dotNetProductName);
                    bRet = false;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Read-only to callers and filled by InitOMSQLConnection. It is also the string the Device
        /// Manager upgrade hands back to the shared SQL helper after its database upgrade.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return _strConnectionString;
            }
        }
        /// <summary>
        /// Returns the progress text of the phase now running. It is empty until the first phase
        /// that sets it.
        /// </summary>
        public string CurrentInstallStatus
        {
            get
            {
                return _strCurrentInstallStatus;
            }
        }
        /// <summary>
        /// Set by the constructor and never changed. It selects the upgrade or new-install branch
        /// in InstallNow, HandleMsiInstallation and InstallMsi. It also makes SendInstallInfoToSC
        /// report a run whatever its status.
        /// </summary>
        public bool IsUpgrade { set; get; }
        /// <summary>
        /// Written only by InitInstallInstance: true for the Device Manager type and false for
        /// Onsite Manager. Almost every product-specific branch in this class tests it.
        /// </summary>
        public bool IsOML { set; get; }
        /// <summary>
        /// Set by InitInstallInstance first, and IsOML is derived from it right after.
        /// </summary>
        public OMPackageType PackageType { set; get; }
        public string MWProductName
        {
            get
            {
                return _strMWProductName;
            }
            set
            {
                _strMWProductName = value;
            }
        }
        /// <summary>
        /// The bare file name, set by InitInstallInstance. UnZipPackage looks for a file with this
        /// name at the top of the unzip folder to decide whether the package holds an MSI.
        /// </summary>
        public string MsiFileName
        {
            get
            {
                return _strMsiFileName;
            }
        }
        /// <summary>
        /// The full path of the extracted MSI, set by UnZipPackage. InstallMsi fails with a logged
        /// message when no file exists at this path.
        /// </summary>
        public string MsiFullPath
        {
            get
            {
                return _strMsiFullPath;
            }
            set
            {
                _strMsiFullPath = value;
            }
        }
        /// <summary>
        /// Read from MWPackage.txt in the unzipped package. It is sent as the package description
        /// in the main report to the central service, and the hotfix report sends an empty
        /// description instead.
        /// </summary>
        public string MsiPakcageDescription
        {
            get
            {
                return _strMsiPakcageDescription;
            }
            set
            {
                _strMsiPakcageDescription = value;
            }
        }
        /// <summary>
        /// Passed to msiexec as the target of the full log. InitInstallInstance builds it from the
        /// setup log folder and this program's file version.
        /// </summary>
        public string MsiLogFileName
        {
            get
            {
                return _strMsiLogFileName;
            }
        }
        /// <summary>
        /// False means the unpacked package held no MSI. HandleMsiInstallation then returns true at
        /// once, which skips both the MSI and the Device Manager registration that follows it.
        /// </summary>
        public bool MsiSetupExist
        {
            get
            {
                return _bMsiSetupExist;
            }
            set
            {
                _bMsiSetupExist = value;
            }
        }
        /// <summary>
        /// Set to true only by InstallMsi, after the installed-product check passes.
        /// </summary>
        public bool MsiInstalled
        {
            get
            {
                return _bMsiInstalled;
            }
            set
            {
                _bMsiInstalled = value;
            }
        }
        /// <summary>
        /// The hotfix file names come from InitInstallInstance. The full path and the title are
        /// filled in by UnZipPackage when it finds the exe.
        /// </summary>
        public string HotfixExeFileName { set; get; }
        public string HotfixExeFullPath { set; get; }
        public string Hotfix7zFileName { set; get; }
        public string HotfixTitle { set; get; }
        /// <summary>
        /// One of two conditions that make InstallNow call HandleHotfix. The other is a hotfix
        /// manifest on the CDN, and InstallHotfix prefers the CDN when both are present.
        /// </summary>
        public bool LegacyHotfixExist { set; get; }
        /// <summary>
        /// Set at the start of InstallHotfix. When true, SendInstallInfoToSC sends a second record
        /// for the hotfix after the main one.
        /// </summary>
        public bool HotfixInstallLaunched { set; get; }
        public bool IsSilentNewInstall
        {
            get { return _bIsSilentNewInstall; }
            set { _bIsSilentNewInstall = value; }
        }
        /// <summary>
        /// The text shown to the user. On a successful run, a non-empty value is only logged as a
        /// warning. On a failed run, an empty value is replaced by a generic unknown-error text.
        /// </summary>
        public string FriendlyError { set; get; }
        public InstallPackageErrorCode ErrorCode { set; get; }
        /// <summary>
        /// Written under the customer GUID key after a new Device Manager MSI install. An empty
        /// GUID is skipped.
        /// </summary>
        public Guid DeviceGuid { set; get; }
        /// <summary>
        /// Non-empty only when a caller supplies it for a silent install. It turns on progress
        /// reports and is sent as the site GUID in the final report. It also replaces the OMGuid
        /// that registration would otherwise set.
        /// </summary>
        public Guid OMGuid { set; get; }
        /// <summary>
        /// On upgrade it is read from the existing service config, and on a new install from the
        /// settings provider. InstallMsi can replace it after a reboot upgrade. OnFinally writes it
        /// back to the config after a successful upgrade report.
        /// </summary>
        string SCMessagingURL { set; get; }
        /// <summary>
        /// The outcome of the latest step. SendInstallInfoToSC reads it to decide whether to report
        /// and what to send. OnFinally compares it with Error before any automatic uninstall.
        /// </summary>
        OMInstallStatus InstallStatus { set; get; }
        string VarDomainName { set; get; }
        Guid CustomerGuid { set; get; }
        /// <summary>
        /// Set when the GPMC install during an Onsite Manager upgrade asks for a restart. In
        /// OnFinally it keeps the resume launcher installed, and in SendInstallInfoToSC it turns a
        /// Success report into RequireReboot.
        /// </summary>
        bool RequireRebootByGpmc { set; get; }
        /// <summary>
        /// Set when msiexec exits with the restart code. It turns a successful upgrade report into
        /// RequireReboot.
        /// </summary>
        bool RequireRebootByOM { set; get; }
        /// <summary>
        /// The backup folder from the upgrade preparation step. InstallMsi hands it to
        /// HandleOMUpgradeReboot, which reads the saved service config files from its bin folder.
        /// </summary>
        string BackupDir { set; get; }
        public string LastInstallationError { set; get; }
        /// <summary>
        /// True when the caller started a new Device Manager install by hand.
        /// </summary>
        public bool ManualDMNewInstall { set; get; }

        /// <summary>
        /// No provider exists until InstallNow asks whether a hotfix manifest exists. The same
        /// instance then serves InstallHotfix, which checks the manifest again and installs from
        /// it.
        /// </summary>
        CdnPackageProviderHotfix CdnHotfixProvider
        {
            get
            {
                if (cdnHotfixProvider == null)
                {
                    cdnHotfixProvider = new CdnPackageProviderHotfix(this.SCMessagingURL, this.IsOML);
                }
                return cdnHotfixProvider;
            }
        }

        /// <summary>
        /// Unlike the hotfix provider, it also takes IsUpgrade. Its first use is
        /// DownloadAndUnzipSecondaryPackage, which runs after the prerequisite phase has set
        /// SCMessagingURL.
        /// </summary>
        CdnPackageProviderSecondary CdnSecondaryProvider
        {
            get
            {
                if (cdnSecondaryProvider == null)
                {
                    cdnSecondaryProvider = new CdnPackageProviderSecondary(this.SCMessagingURL, this.IsOML, this.IsUpgrade);
                }
                return cdnSecondaryProvider;
            }
        }

        /// <summary>
        /// Fixes the package type, product name and file names before any other step. Everything
        /// later branches on IsOML and MsiFileName.
        /// </summary>
        void InitInstallInstance()
        {
            if (IsUpgrade)
            {
                // On upgrade the type is read from the registry. A missing or non-boolean IsOML
                // value means Onsite Manager. The native database DLLs are prepared before the
                // first connection is opened.
                PreInstall.PrepareSqlCeDlls();
                // This runs before PackageType and IsOML are set. InitOMSQLConnection chooses SQL
                // CE or SQL Server from OMHelpers.IsOML(), not from this instance, so the cached
                // string follows the product that is already installed.
                this.InitOMSQLConnection();
                this.PackageType = OMPackageType.Onsite_Manager;
                // Boolean.TryParse ignores case, so "True" or "true" selects Device Manager. A
                // value such as "1" or "yes" does not parse and keeps the Onsite Manager type.
                string strIsOML = Utils.ReadRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install", "IsOML");
                bool isOML = false;
                bool result = Boolean.TryParse(strIsOML, out isOML);
                if (result)
                {
                    if (isOML)
                    {
                        this.PackageType = OMPackageType.Device_Manager;
                    }
                }
            }
            else if (ManualDMNewInstall || IsSilentNewInstall)
            {
                // Both flags lead to the same type. They only differ later, in logging, the
                // desktop launch and the automatic uninstall.
                this.PackageType = OMPackageType.Device_Manager;
            }
            else
            {
                // A new install is only supported as a manual or silent Device Manager install.
                // Any other combination fails here and is reported through the catch in
                // InstallNow.
                throw new System.NotSupportedException();
            }

            // Both branches set the same six fields. The MSI, hotfix exe and hotfix 7z names are
            // the files UnZipPackage later searches for, and the log name is what InstallMsi
            // passes to msiexec.
            if (this.PackageType.Equals(OMPackageType.Device_Manager))
            {
                this.IsOML = true;
                // This display name is placed in most user messages and sent as the install title
                // in the main report.
                this._strMWProductName = "Managed Workplace Device Manager";
                this._strMsiFileName = OMPackageNameString.OML_Setup_MSI_Name;
                this.HotfixExeFileName = OMPackageNameString.OML_Hotfix_EXE_Name;
                this.Hotfix7zFileName = OMPackageNameString.OML_HFSecondaryFileName_7z;
                this._strMsiLogFileName = Get_OML_LogFileName();
            }
            else
            {
                this.IsOML = false;
                this._strMWProductName = "Vantoris RMM 2024.1 - Onsite Manager";
                this._strMsiFileName = OMPackageNameString.OM_Setup_MSI_Name;
                this.HotfixExeFileName = OMPackageNameString.OM_Hotfix_EXE_Name;
                this.Hotfix7zFileName = OMPackageNameString.OM_HFSecondaryFileName_7z;
                this._strMsiLogFileName = Get_OM_LogFileName();
            }
        }
        /// <summary>
        /// Returns true only when the prerequisites, the download, the MSI step and the hotfix step
        /// all pass and OnFinally raises no exception. Afterwards FriendlyError, ErrorCode and
        /// LastInstallationError describe the latest failure, and CurrentInstallStatus holds the
        /// last progress text.
        /// </summary>
        public bool InstallNow()
        {
            bool bRet = true;

            try
            {
                // A NotSupportedException from a disallowed new install lands in the catch below.
                // IsOML is still false at that point, so OnFinally does not try to uninstall
                // anything.
                InitInstallInstance();

                // The upgrade branch reads its URL, domain and customer from the installed
                // product. The new-install branch reads them from the settings provider.
                if (IsUpgrade)
                {
                    bRet = this.UpgradePrerequisite();
                }
                else
                {
                    bRet = this.NewInstallPrerequisite();
                }

                // Most prerequisite failures leave Error in InstallStatus, which makes OnFinally
                // skip the automatic uninstall. A pending .NET reboot leaves RequireReboot or
                // Warning instead.
                if (!bRet)
                {
                    return bRet;
                }

                // Status and error fields are reset between phases. A warning left behind by a
                // step that passed must not leak into the final report.
                InstallStatus = OMInstallStatus.Success;
                ErrorCode = InstallPackageErrorCode.None;
                LastInstallationError = "";

                bRet = this.DownloadAndUnzipSecondaryPackage();
                if (!bRet)
                {
                    // A download or unzip failure is flagged like an unexpected exception. This
                    // stops OnFinally from auto-uninstalling a Device Manager that was never
                    // installed.
                    isUnexpectedException = true;
                    return bRet;
                }

                // A non-empty OMGuid marks a silent Device Manager install driven by the central
                // service. Each milestone is reported as InProgress, and the status is set back to
                // Success so the next step starts from a clean state.
                if (OMGuid != System.Guid.Empty)
                {
                    LastInstallationError = "Secondary installation package was downloaded successfully.";
                    ErrorCode = InstallPackageErrorCode.ManualDmNewInstall_SecondaryDownloaded;
                    InstallStatus = OMInstallStatus.InProgress;
                    ReportDMSilentNewInstallProgressToSC();

                    InstallStatus = OMInstallStatus.Success;
                }

                InstallStatus = OMInstallStatus.Success;
                ErrorCode = InstallPackageErrorCode.None;
                LastInstallationError = "";

                // Returns true straight away when the package held no MSI, so a hotfix-only
                // package goes on to the hotfix step.
                bRet = HandleMsiInstallation();
                if (!bRet)
                {
                    return bRet;
                }

                InstallStatus = OMInstallStatus.Success;
                ErrorCode = InstallPackageErrorCode.None;
                LastInstallationError = "";

                // Hotfixes run if the unpacked package contained a hotfix exe or the CDN has a
                // hotfix manifest. A hotfix failure sets bRet but does not stop the desktop launch
                // below.
                if (this.LegacyHotfixExist || this.CdnHotfixProvider.ManifestExists)
                {
                    // HandleHotfix replaces the Success status set above, so a failed hotfix
                    // reaches the report as Warning.
                    bRet = this.HandleHotfix();
                }
                // Only the Device Manager gets the desktop run key and, for a manual new install,
                // an immediate launch.
                if (this.IsOML)
                {
                    this.LaunchOMDesktop();
                }
            }
            catch (Exception ex)
            {
                // Besides the status fields set below, this flag stops OnFinally from uninstalling
                // a new Device Manager after an unexpected error.
                isUnexpectedException = true;
                SetupLog.Fatal("InstallNow() Exception: " + ex.ToString());
                // An Error status set before the exception is kept. Anything else becomes Warning
                // so that SendInstallInfoToSC still reports an upgrade.
                if (InstallStatus != OMInstallStatus.Error)
                {
                    InstallStatus = OMInstallStatus.Warning;
                }
                FriendlyError = _resourceManager.GetString("IDS_FailedToInstall") + " " + _strMWProductName + " - " + _resourceManager.GetString("IDS_UnexpectedErrorOccurred");
                LastInstallationError = "Unexpected error occurred during installation.";
                ErrorCode = InstallPackageErrorCode.UnexpectedExceptionInInstallation;
                bRet = false;
            }
            finally
            {
                // OnFinally runs on every exit path, including the early returns and the catch. It
                // reports to the central service and cleans up. Its result can turn a success into
                // a failure, but it can never turn a failure into a success.
                SetupLog.Info("Finally");
                // Only a successful run takes OnFinally's result. A failed run stays failed
                // whatever OnFinally returns.
                if (bRet)
                {
                    bRet = OnFinally(bRet);
                }
                else
                {
                    OnFinally(bRet);
                }
            }

            return bRet;
        }

        /// <summary>
        /// Loads what the run needs from the installed product: the connection, the customer GUID
        /// and domain from the config table, and the messaging URL from the service config file. It
        /// then runs the OS, SQL and .NET checks.
        /// </summary>
        bool UpgradePrerequisite()
        {
            bool bRet = true;

            // Onsite Manager also needs database rights granted to the local system account before
            // any reads. A missing CustomerGuid is logged but does not stop the run.
            SetupLog.Info("Upgrade InstallNow() started -" + _strMWProductName);
            this.InitOMSQLConnection();
            if (!IsOML)
            {
                // Only the Onsite Manager, which uses SQL Server, gets this grant. It happens
                // before the config reads below.
                GrantLocalSystemAccountDbo cGrantLocalSystemAccountDbo = new GrantLocalSystemAccountDbo(_strConnectionString);
                cGrantLocalSystemAccountDbo.SetDBSecurity();
            }

            string strCustomerGuid = OMCommonDataProvider.GetValueFromMWConfig("CustomerGuid");
            if (!string.IsNullOrEmpty(strCustomerGuid))
            {
                // A non-empty but malformed value makes the Guid constructor throw, which ends the
                // run through InstallNow's catch.
                CustomerGuid = new Guid(strCustomerGuid);
            }
            else
            {
                SetupLog.Fatal("Failed to get CustomerGuid from database.");
            }

            VarDomainName = OMCommonDataProvider.GetValueFromMWConfig("VarDomainName");
            // The URL comes from the service's config file rather than the database. This is the
            // value HandleOMUpgradeReboot may later replace.
            SCMessagingURL = ConfigurationHelper.GetSCMessagingURLFromMWExpertSystemConfig();
            bRet = HandleUpgradePrerequisite();

            return bRet;
        }
        /// <summary>
        /// Reads the URL, domain and customer GUID from the settings provider given to the
        /// constructor, sends a first progress report for a silent install with an OMGuid, and then
        /// runs the environment checks.
        /// </summary>
        bool NewInstallPrerequisite()
        {
            bool bRet = true;

            SCMessagingURL = _MWSettingProvider.GetValue(MWSettingEntryString.SCMessagingURL);
            VarDomainName = _MWSettingProvider.GetValue(MWSettingEntryString.VarDomainName);
            // The CustomerGuid setting must hold a valid GUID, or the constructor throws and the
            // run fails as unexpected.
            CustomerGuid = new Guid(_MWSettingProvider.GetValue(MWSettingEntryString.CustomerGuid));

            // With an OMGuid, the first progress report goes out before any check has run.
            if (OMGuid != System.Guid.Empty)
            {
                SetupLog.Info("Silent DM New install InstallNow() started. OMGuid: " + OMGuid);
                LastInstallationError = "MWInstallManager.exe was launched.";
                ErrorCode = InstallPackageErrorCode.SilentDmNewInstall_Launched;
                InstallStatus = OMInstallStatus.InProgress;
                ReportDMSilentNewInstallProgressToSC();
                InstallStatus = OMInstallStatus.Success;
            }
            else if (IsSilentNewInstall)
            {
                SetupLog.Info("DM Silent New install InstallNow() started.");
            }
            else
            {
                SetupLog.Info("DM Manual New install InstallNow() started.");
            }

            bRet = this.HandleNewInstallPrerequisite();
            return bRet;
        }
        /// <summary>
        /// Does the post-run work, with bInstallOK as the run's result so far. On success it starts
        /// the services. In every case it reports to the central service and removes the upgrade
        /// marker and the unzip folder. It may also uninstall the resume launcher and, after a
        /// failed new Device Manager install, the product itself.
        /// </summary>
        bool OnFinally(bool bInstallOK)
        {
            bool bRet = true;
            try
            {
                // Only a successful run adds the local system user to the event log reader group
                // and starts the services. StartWindowsServices only logs its failures, so they do
                // not change the result.
                if (bInstallOK)
                {
                    MWServiceAccount.AddLocalSystemUserToEventLogReaderGroup();
                    StartWindowsServices();

                    if (!String.IsNullOrEmpty(FriendlyError))
                    {
                        SetupLog.Warn("Installation succeeded with error (FriendlyError): " + FriendlyError);
                        if (!String.IsNullOrEmpty(LastInstallationError))
                        {
                            SetupLog.Warn("Installation succeeded with error (LastInstallationError): " + LastInstallationError);
                        }
                    }
                }
                else
                {
                    // A failure without a message gets a generic one, and the code is replaced
                    // only when no step set one. For example, an exception in
                    // HandleDMMsiSilentUpgrade leaves FriendlyError empty and ErrorCode at None,
                    // so both get the unknown-error values.
                    if (FriendlyError.Length == 0)
                    {
                        FriendlyError = _resourceManager.GetString("IDS_UnknownError");
                        if (ErrorCode == InstallPackageErrorCode.None)
                        {
                            ErrorCode = InstallPackageErrorCode.UnknownErrorWithoutErrorMessage;
                        }
                    }
                }

                // A failed report marks the whole run as failed even if installation itself
                // worked. For silent installs the user-facing message is kept and the failure is
                // only logged.
                if (!SendInstallInfoToSC())
                {
                    // Only the local flag changes here. The flag feeds the automatic-uninstall
                    // check further down, not this method's return value.
                    bInstallOK = false;
                    if (!IsSilentNewInstall)
                    {
                        FriendlyError = _resourceManager.GetString("IDS_CouldNotSendgInstallInfoToSC");
                    }
                    else
                    {
                        SetupLog.Fatal("Failed to send installation info to Service Center.");
                    }
                }
                else
                {
                    // The messaging URL is written back to the config only after a successful
                    // upgrade has been reported. InsallMsi may have replaced it from the backup
                    // during a reboot, so this keeps the config and the reported URL the same.
                    if (bInstallOK && IsUpgrade)
                    {
                        // The connection is set up again before the config write, so the shared
                        // database helper points at this instance's connection string.
                        this.InitOMSQLConnection();
                        ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.SCMessagingURL, this.SCMessagingURL);
                    }
                }

                // The marker value is removed after every Onsite Manager upgrade, whether it
                // succeeded or not.
                if (!IsOML && IsUpgrade)
                {
                    DeleteOMUpgradeIsLaunchedByMWInstallManagerKey();
                }

                // The unzip folder is emptied on every path, so the extracted MSI, hotfix and
                // config files are gone once the run ends.
                CleanUnzipFolder();

                // The launcher service that resumes the installation after a reboot is removed
                // only when no GPMC reboot is pending and this version or a newer one is
                // installed. Otherwise it is needed to continue after the restart.
                if (!RequireRebootByGpmc && SetupHelper.DoesWindowServiceExist(CommonConst.SerivceNameMWInstallLauncher))
                {
                    if (SetupHelper.IsThisOMInstalled() || SetupHelper.IsNewerOMInstalled())
                    {
                        string strUninstallOutError;
                        // A failed launcher uninstall replaces FriendlyError with its own message
                        // but does not change the run's result.
                        bool bSuccess = Uninstall.UninstallMWInstallLauncher(out strUninstallOutError);
                        if (bSuccess)
                        {
                            SetupLog.Info("Uninstalled " + CommonConst.SerivceNameMWInstallLauncher);
                        }
                        else
                        {
                            FriendlyError = strUninstallOutError;
                            SetupLog.Warn(FriendlyError);
                        }
                    }
                }

                // Automatic rollback by uninstalling applies only to a failed new Device Manager
                // install that did not end in Error. Error statuses are set by prerequisite checks
                // that run before anything is installed, so there is nothing to remove.
                if (!bInstallOK && !IsUpgrade && IsOML && InstallStatus != OMInstallStatus.Error)
                {
                    // The message shown to the user becomes the error followed by a line break.
                    // The progress text additionally gets the uninstalling notice appended.
                    _strCurrentInstallStatus = FriendlyError;
                    _strCurrentInstallStatus += System.Environment.NewLine;
                    FriendlyError = _strCurrentInstallStatus;
                    _strCurrentInstallStatus += string.Format(_resourceManager.GetString("IDS_UnInstalling"), _strMWProductName);
                    // The uninstall is skipped after an unexpected exception or for a manual
                    // install, so the machine is left as it is for diagnosis.
                    if (!isUnexpectedException && !ManualDMNewInstall)
                    {
                        string strUninstallOutError;
                        // The uninstall result is only logged, and the run stays failed either
                        // way. The closing log line is written even when the uninstall reported an
                        // error.
                        bool bSuccess = Uninstall.UninstallDM(out strUninstallOutError);
                        if (!bSuccess)
                        {
                            SetupLog.Fatal(strUninstallOutError);
                        }
                        SetupLog.Fatal("Uninstalled" + _strMWProductName);
                    }
                    else
                    {
                        SetupLog.Warn(string.Format("Skipped {0} auto uninstall for an unexpected exception with manual DM new install. We need to diagnose.", _strMWProductName));
                    }
                }
            }
            catch (Exception e)
            {
                // Only an exception here makes this method return false, and InstallNow uses that
                // value only when the run had otherwise succeeded.
                bRet = false;
                SetupLog.Fatal("OnFinally() exception: " + e);
            }
            return bRet;
        }
        /// <summary>
        /// Runs the checks in a fixed order and returns at the first failure: .NET, the SQL CE DLL
        /// copy, a disabled MWExpertSystem service, an existing install, and administrator rights.
        /// Each failure after .NET sets Error together with its own code and messages. The internet
        /// check at the end only logs.
        /// </summary>
        bool HandleNewInstallPrerequisite()
        {
            bool bRet = true;

            // .NET comes first, so on a machine that needs a reboot for .NET none of the later
            // checks run during this pass.
            bRet = HandleDotNetInstallation();
            if (!bRet)
            {
                return bRet;
            }

            _strCurrentInstallStatus = _resourceManager.GetString("IDS_CheckingEnvironment");
            SetupLog.Info(_strCurrentInstallStatus);

            // The DLL copy comes before the existing-install checks, which can read the existing
            // database through IsTheSameCustomerGuid.
            if (!PreInstall.PrepareSqlCeDlls())
            {
                FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_FailedToCopySQLCEDLL");
                LastInstallationError = "Failed to copy SQL CE native DLLs";
                ErrorCode = InstallPackageErrorCode.FailedToCopySQLCE;
                // Every prerequisite failure sets Error. OnFinally relies on that to skip the
                // auto-uninstall, and SendInstallInfoToSC relies on it to skip reporting for new
                // installs.
                bRet = false;
                InstallStatus = OMInstallStatus.Error;
                return bRet;
            }

            if (SetupHelper.IsServiceDisabled(CommonConst.SerivceNameMWExpertSystem))
            {
                // A disabled service entry is deleted so the MSI can recreate it. If it is still
                // disabled afterwards, deletion did not happen, which can be the case while a
                // services console holds the entry open.
                PreInstall.DeleteDisabledWindowsService(CommonConst.SerivceNameMWExpertSystem);
                if (SetupHelper.IsServiceDisabled(CommonConst.SerivceNameMWExpertSystem))
                {
                    FriendlyError = _strMWProductName + " MWExpertSystem service " + _resourceManager.GetString("IDS_ServiceIsDisabled");
                    LastInstallationError = "MW Windows service is disabled. Please close all Windows Services consoles and try again.";
                    ErrorCode = InstallPackageErrorCode.MWServiceIsDisabled;
                    bRet = false;
                    InstallStatus = OMInstallStatus.Error;
                    return bRet;
                }
            }

            // On this path IsOML is set, because InitInstallInstance gives every new install the
            // Device Manager type.
            if (this.IsOML)
            {
                // A new Device Manager install is blocked by any existing install: an Onsite
                // Manager, a Device Manager from the same customer, or one from another customer.
                // Each case returns a different error code.
                if (SetupHelper.IsThisOMInstalled())
                {
                    // IsThisOMInstalled finds an existing install, and OMHelpers.IsOML tells which
                    // kind it is. An Onsite Manager is refused outright. A Device Manager is also
                    // refused, and its customer GUID only decides which error code is used.
                    if (!OMHelpers.IsOML())
                    {
                        FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_HasDetectedThat") + " Vantoris RMM Onsite Manager " + _resourceManager.GetString("IDS_HasAlreadyBeenInstalled");
                        LastInstallationError = "Detected Vantoris RMM Onsite Manager has already been installed on this device. This is not a supported configuration.";
                        ErrorCode = InstallPackageErrorCode.FoundNoteDM_Only_OM_DevicesAlreadyInstalled;
                        bRet = false;
                        InstallStatus = OMInstallStatus.Error;
                        return bRet;
                    }
                    else if (IsTheSameCustomerGuid())
                    {
                        FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_IsAlreadyInstalled");
                        LastInstallationError = "A Device Manager from this site is already installed on this system. Please uninstall the existing Device Manager before running this installation.";
                        ErrorCode = InstallPackageErrorCode.FoundSameSiteMISInstalled;
                        bRet = false;
                        InstallStatus = OMInstallStatus.Error;
                        return bRet;
                    }
                    else
                    {
                        FriendlyError = _resourceManager.GetString("IDS_ADeviceManagerFromAnotherSite");
                        LastInstallationError = "A Device Manager from another site is already installed on this system. Please uninstall the existing Device Manager before running this installation.";
                        ErrorCode = InstallPackageErrorCode.FoundOtherSiteMISInstalled;
                        bRet = false;
                        InstallStatus = OMInstallStatus.Error;
                        return bRet;
                    }
                }
                else if (SetupHelper.IsOMInstalled())
                {
                    if (OMHelpers.IsOML())
                    {
                        FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_HasDetectedThat") + " Managed Workplace Device Manager " + _resourceManager.GetString("IDS_HasAlreadyBeenInstalled");
                        LastInstallationError = "Detected Managed Workplace Device Manager has already been installed on this device. This is not a supported configuration.";
                    }
                    else
                    {
                        FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_HasDetectedThat") + " Vantoris RMM 2024.1 - Onsite Manager " + _resourceManager.GetString("IDS_HasAlreadyBeenInstalled");
                        LastInstallationError = "Detected Vantoris RMM Onsite Manager has already been installed on this device. This is not a supported configuration.";
                    }
                    ErrorCode = InstallPackageErrorCode.FoundNoteDM_Only_OM_DevicesAlreadyInstalled;
                    bRet = false;
                    InstallStatus = OMInstallStatus.Error;
                    return bRet;
                }
            }

            // Administrator rights are checked after the existing-install checks, so on a machine
            // that already has an install, the existing-install error is the one reported.
            if (!UserAccount.IsAdministrator())
            {
                FriendlyError = _resourceManager.GetString("IDS_AdministratorRights");
                LastInstallationError = "You do not have administrator rights to install the software. Please login as an administrator.";
                ErrorCode = InstallPackageErrorCode.NonAdministratorAccountMWInstallProgram;
                bRet = false;
                InstallStatus = OMInstallStatus.Error;
                return bRet;
            }

            // A failed connectivity check is only a warning. It does not stop the installation.
            if (!RequiredComponentsCommon.IsInternetConnectionOK())
            {
                SetupLog.Warn(string.Format("Device Manager is unable to contact the locator service. Normal operations will continue, but changes to the Service Center address must be implemented with caution."));
            }

            return bRet;
        }
        /// <summary>
        /// Runs the checks in order: OS support for the package type, then the SQL Express version
        /// for Onsite Manager, then .NET. A failed OS or SQL check sets Error and its code, and
        /// .NET is never touched.
        /// </summary>
        bool HandleUpgradePrerequisite()
        {
            bool bRet = false;
            // The OS rule depends on the package type. Each failure message fills the product name
            // into a resource string.
            if (IsOML)
            {
                bRet = OSVersionHelper.IsSupportedOsForDM();
            }
            else
            {
                bRet = OSVersionHelper.IsSupportedOsForOM();
            }

            if (!bRet)
            {
                InstallStatus = OMInstallStatus.Error;
                if (IsOML)
                {
                    FriendlyError = string.Format(_resourceManager.GetString("IDS_NotSupportedOsForDM"), _strMWProductName);
                    LastInstallationError = "Managed Workplace Device Manager require Windows Server 2008 SP2, Windows 7 SP1, and above.";
                    ErrorCode = InstallPackageErrorCode.NotSupportedOsForDM;
                }
                else
                {
                    FriendlyError = string.Format(_resourceManager.GetString("IDS_NotSupportedOsForOM"), _strMWProductName);
                    LastInstallationError = "Vantoris RMM Onsite Manager requires Windows Server 2008 SP2, Windows 7 SP1, and above.";
                    ErrorCode = InstallPackageErrorCode.NotSupportedOsForOM;
                }
            }
            else
            {
                if (!IsOML)
                {
                    // There is no SQL Express check for the Device Manager, which connects through
                    // SQL CE.
                    bRet = RequiredComponentsCommon.IsSQLExpressVersionOK();
                    if (!bRet)
                    {
                        InstallStatus = OMInstallStatus.Error;
                        FriendlyError = String.Format(_resourceManager.GetString("IDS_CheckKBMigrateOMFromPortal"), OmInstallManager.KBTitileMigrateOM) + " " + OmInstallManager.PortalURL;
                        LastInstallationError = "The Onsite Manager installer has detected a version of SQL Express that is not supported. Please check the Knowledge Base article \"" + OmInstallManager.KBTitileMigrateOM + "\" in Partner Portal.";
                        ErrorCode = InstallPackageErrorCode.SQLServerIsTooOld;
                    }
                }
            }

            // .NET is handled only after the OS and SQL checks pass.
            if (bRet)
            {
                bRet = HandleDotNetInstallation();
            }

            return bRet;
        }
        /// <summary>
        /// Downloads the secondary package from the CDN and unpacks it with UnZipPackage, which
        /// also fills the MSI and hotfix fields. Both failures set Warning rather than Error, so
        /// they are still reported for an upgrade or for a silent install that has an OMGuid.
        /// </summary>
        bool DownloadAndUnzipSecondaryPackage()
        {
            bool bRet = true;

            _strCurrentInstallStatus = _resourceManager.GetString("IDS_Downloading") + " " + _strMWProductName + " " + _resourceManager.GetString("IDS_Package");
            SetupLog.Info(_strCurrentInstallStatus);

            string strZipFileName = "";
            string strOutError;

            // No download is tried without a manifest. The log then names the CDN base URL and the
            // central service version used for the lookup.
            if (CdnSecondaryProvider.ManifestExists)
            {
                bRet = CdnSecondaryProvider.DownloadSecondaryPackage(out strZipFileName, out strOutError);

            }
            else
            {
                strOutError = "CDN package does not exist";
                SetupLog.Fatal(String.Format("{0} from {1} for SC version {2}", strOutError, CdnSecondaryProvider.CdnBaseUrl, CdnSecondaryProvider.SCVersion));
                bRet = false;
            }


            if (!bRet)
            {
                SetupLog.Fatal(strOutError);
                // The provider's own error text is appended to the user message.
                FriendlyError = _resourceManager.GetString("IDS_FailedToDownloadSecondary") + " " + strOutError;
                LastInstallationError = "Failed to download secondary package.";
                ErrorCode = InstallPackageErrorCode.FailedToDownloadSecondaryPackage;
                InstallStatus = OMInstallStatus.Warning;
                return bRet;
            }

            _strCurrentInstallStatus = _resourceManager.GetString("IDS_Unzipping") + " " + _strMWProductName + " " + _resourceManager.GetString("IDS_Package");
            SetupLog.Info(_strCurrentInstallStatus);
            // strZipFileName holds the path that DownloadSecondaryPackage returned through its out
            // parameter.
            bRet = UnZipPackage(strZipFileName, out strOutError);
            if (!bRet)
            {
                SetupLog.Fatal(strOutError);
                FriendlyError = _resourceManager.GetString("IDS_FailedToUnzipSecondary");
                LastInstallationError = "Failed to unzip secondary package.";
                ErrorCode = InstallPackageErrorCode.FailedToUnzipSecondaryPackage;
                InstallStatus = OMInstallStatus.Warning;
                return bRet;
            }

            return bRet;
        }
        /// <summary>
        /// Waits for any other Windows Installer work, runs the upgrade or new-install MSI path,
        /// and for a Device Manager writes the customer GUID and registers the device. A false
        /// result returns at once, leaving the status fields as the failing step set them.
        /// </summary>
        bool HandleMsiInstallation()
        {
            bool bRet = true;

            if (!this.MsiSetupExist)
            {
                SetupLog.Info("This installation does not contain a MSI package.");
                // Returning here also skips the customer GUID write and the registration below.
                return bRet;
            }

            _strCurrentInstallStatus = _strMWProductName + " " + _resourceManager.GetString("IDS_IsWaitingForAnotherInstallationToComplete");
            SetupLog.Info(_strCurrentInstallStatus);

            // Waits for any other msiexec to finish. A timeout fails with Error before anything is
            // changed.
            bool bQuiteTooLong;
            PreInstall.WaitForMsiexecFinish(out bQuiteTooLong);
            if (bQuiteTooLong)
            {
                FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_WaitTimeout");
                LastInstallationError = "Time out with waiting for another installation to complete.";
                ErrorCode = InstallPackageErrorCode.WaitTimeForAnotherInstallationTimeout;
                bRet = false;
                InstallStatus = OMInstallStatus.Error;
                return bRet;
            }

            // Each upgrade method backs up the product, upgrades its database and runs the MSI, so
            // this branch needs nothing more than the method's result.
            if (IsUpgrade)
            {
                _strCurrentInstallStatus = _resourceManager.GetString("IDS_Installing") + " " + _strMWProductName + ".";
                SetupLog.Info(_strCurrentInstallStatus);
                if (IsOML)
                {
                    bRet = HandleDMMsiSilentUpgrade();
                }
                else
                {
                    bRet = HandleOMMsiSilentUpgrade();
                }

                if (!bRet)
                {
                    return bRet;
                }
            }
            else
            {
                // The redistributable check runs only for a new Device Manager, and upgrades skip
                // it.
                if (this.IsOML)
                {
                    // The VC++ 2005 redistributable is installed only when neither .NET 3.5 SP1
                    // nor the redistributable is present. The exe is picked by process bitness
                    // from the unzip folder.
                    if (!CheckDotNetVersion.IsDotNet35P1OK() && !RequiredComponentsCommon.IsCV2005SP1RedistributablesInstalled())
                    {
                        string path = Unzip.GetUnzipFolder();
                        // Utils.Is64BitMode chooses between the x64 and x86 redistributable. The
                        // exe is expected in the unzip folder, unpacked from the secondary
                        // package.
                        if (Utils.Is64BitMode())
                        {
                            path = Path.Combine(path, @"vcredist_x64.exe");
                        }
                        else
                        {
                            path = Path.Combine(path, @"vcredist_x86.exe");
                        }
                        _strCurrentInstallStatus = _resourceManager.GetString("IDS_Installing") + " Microsoft Visual C++ 2005 SP1 redistributable package.";
                        RequiredComponentsCommon.InstallVC2005SP1RedistributablesSilently(path);

                        // Success is judged by checking for the installed redistributable again,
                        // not by the installer's own result.
                        if (!RequiredComponentsCommon.IsCV2005SP1RedistributablesInstalled())
                        {
                            bRet = false;
                            InstallStatus = OMInstallStatus.Error;
                            FriendlyError = _resourceManager.GetString("IDS_FailedToInstall") + " Microsoft Visual C++ 2005 SP1 redistributable package.";
                            LastInstallationError = "Failed to install Microsoft Visual C++ redistributable package.";
                            ErrorCode = InstallPackageErrorCode.FailedToInstallVC2005Redist;
                            return bRet;
                        }
                    }
                }

                _strCurrentInstallStatus = _resourceManager.GetString("IDS_Installing") + " " + _strMWProductName + ".";
                SetupLog.Info(_strCurrentInstallStatus);
                // HandleDMMisNewInstall runs the MSI, saves the settings and the device GUID, and
                // configures certificates.
                bRet = HandleDMMisNewInstall();
                if (!bRet)
                {
                    return bRet;
                }
            }

            // The customer GUID goes to the registry before registration. An upgrade re-registers
            // the device, while a new install saves settings first.
            if (this.IsOML)
            {
                Utils.WriteRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install", "CustomerGuid", CustomerGuid.ToString());
                bRet = HandleDMRegistration(IsUpgrade);
            }

            return bRet;
        }

        /// <summary>
        /// Writes DeviceGuid under a subkey named after the customer GUID, creating keys as needed.
        /// An empty DeviceGuid writes nothing, and registry errors are only logged.
        /// </summary>
        void SaveDeviceGuidToRegistry()
        {
            try
            {
                if (DeviceGuid != System.Guid.Empty)
                {
                    // The customer GUID names the subkey, so each customer's DeviceGuid is stored
                    // under its own key.
                    string s1 = @"SOFTWARE\Level Platforms\Managed Device";
                    string s2 = s1 + @"\" + CustomerGuid.ToString();
                    RegistryKey subKeyDeviceManager;

                    // The key is opened for writing. A null result means the parent key is
                    // missing, and then both levels are created.
                    RegistryKey subKey = Registry.LocalMachine.OpenSubKey(s1, true);
                    if (subKey == null)
                    {
                        subKey = Registry.LocalMachine.CreateSubKey(s1);
                        subKeyDeviceManager = Registry.LocalMachine.CreateSubKey(s2);
                    }
                    else
                    {
                        // When the parent exists, the customer subkey is opened for writing and
                        // created only if it is missing.
                        subKeyDeviceManager = Registry.LocalMachine.OpenSubKey(s2, true);
                        if (null == subKeyDeviceManager)
                        {
                            subKeyDeviceManager = Registry.LocalMachine.CreateSubKey(s2);
                        }
                    }

                    subKeyDeviceManager.SetValue("DeviceGuid", DeviceGuid.ToString());

                    // The child key is closed before its parent.
                    subKeyDeviceManager.Close();
                    subKey.Close();

                    SetupLog.Info(string.Format("Saved DeviceGuid {0} to registry SOFTWARE\\Level Platforms\\Managed Device\\{1}", DeviceGuid.ToString(), CustomerGuid.ToString()));
                }
            }
            catch (System.Exception ex)
            {
                SetupLog.Fatal("Failed to save DeviceGuid to registry SOFTWARE\\Level Platforms\\Managed Device. " + ex.ToString());
            }
        }

        /// <summary>
        /// Runs the MSI first, then for a Device Manager saves the settings and the device GUID,
        /// then configures certificates. Only an MSI failure returns false. An exception from
        /// SaveXMLSettingsToDbForNewInstall goes up to InstallNow's catch.
        /// </summary>
        bool HandleDMMisNewInstall()
        {
            bool bRet = true;

            bRet = this.InstallMsi();
            if (!bRet)
            {
                FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_InstallationFailed");
                LastInstallationError = "MSI installation failed.";
                ErrorCode = InstallPackageErrorCode.MsiInstallFailed;
                // On a new install an MSI failure is a Warning, not an Error. For a silent
                // install, OnFinally therefore goes on to uninstall the partly installed Device
                // Manager.
                InstallStatus = OMInstallStatus.Warning;
                return bRet;
            }

            if (this.IsOML)
            {
                // Settings are written only after the MSI has created the install folder, because
                // the unpacked files are copied into its Bin folder.
                this.SaveXMLSettingsToDbForNewInstall();
                SaveDeviceGuidToRegistry();
            }

            // The new-install call passes false and no prior version. Both upgrade paths pass true
            // and the version from before the upgrade.
            ConfigureCertificate.Configure(false, null);
            return bRet;
        }
        /// <summary>
        /// Makes sure the MWExpertSystem service exists, sets the OMGuid and saves settings on a
        /// first registration, and then calls RegisterOML. A failed save or registration sets
        /// Warning with its own code.
        /// </summary>
        bool HandleDMRegistration(bool isReRegistration)
        {
            bool bRet = true;

            string strOutError = "";

            // The monitoring service is reinstalled if it is missing, because registration depends
            // on it.
            if (!SetupHelper.DoesWindowServiceExist(CommonConst.SerivceNameMWExpertSystem))
            {
                SetupLog.Warn("HandleDMRegistration() reinstalling Onsite Manager Windows Service " + CommonConst.SerivceNameMWExpertSystem + ".");
                SetupHelper.InstallMWExpertSystemService();
            }

            // Only a first registration sets the OMGuid and saves settings. A given OMGuid
            // overrides the generated one.
            if (!isReRegistration)
            {
                if (OMGuid != System.Guid.Empty)
                {
                    _configOML.OMGuid = OMGuid;
                }
                // SetOMGuid runs here and again inside SaveSettings.
                _configOML.SetOMGuid();

                _strCurrentInstallStatus = _resourceManager.GetString("IDS_Registering") + " " + _strMWProductName + ".";
                SetupLog.Info(_strCurrentInstallStatus);

                bRet = this.SaveSettings(out strOutError);
                if (!bRet)
                {
                    SetupLog.Fatal(strOutError);
                    FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_FailedToSaveSettingsToDatabase");
                    LastInstallationError = "Failed to save settings to database.";
                    ErrorCode = InstallPackageErrorCode.FailedToUpdateDatabase;
                    InstallStatus = OMInstallStatus.Warning;
                    return bRet;
                }
            }

            // The same call serves both cases, and the flag tells RegisterOML whether this is a
            // re-registration. On failure its out error is appended to the user message.
            bRet = _configOML.RegisterOML(out strOutError, isReRegistration);
            if (!bRet)
            {
                SetupLog.Fatal(strOutError);
                FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_RegistrationFailed") + " " + strOutError;
                LastInstallationError = "Registration failed.";
                ErrorCode = InstallPackageErrorCode.IsiteLocatorFailedToRegister;
                InstallStatus = OMInstallStatus.Warning;
                return bRet;
            }

            return bRet;
        }

        /// <summary>
        /// Runs the upgrade in order: record the installed version, refuse a same or older package,
        /// check disk space, back up through PrepareUpgradeDM, upgrade the SQL CE database, run the
        /// MSI, then PostDMUpgrade. A failed database upgrade or MSI step rolls back, and any
        /// exception makes the method return false.
        /// </summary>
        bool HandleDMMsiSilentUpgrade()
        {
            bool bRet = true;

            string strOutError = "";
            string strProductVersionBeforeUpgrade = "";
            try
            {
                // The installed version is also saved to the registry. If reading it fails later,
                // for example because the product is already partly removed, the saved value is
                // used instead.
                strProductVersionBeforeUpgrade = Utils.GetInstalledOMProductVersion().ToString();
                Utils.WriteRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager", "MWProductVersionBeforeUpgrade", strProductVersionBeforeUpgrade);
            }
            catch
            {
                strProductVersionBeforeUpgrade = Utils.ReadRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager", "MWProductVersionBeforeUpgrade");
                SetupLog.Info(string.Format("Get existing DM product version from {0} registry. Version: {1} ", "MWProductVersionBeforeUpgrade".ToString(), strProductVersionBeforeUpgrade));
            }

            try
            {
                // Comes from the shared AssemblyInfo file when it exists, otherwise from this
                // program's file version. A read error gives an empty string.
                string strPackageVersion = this.GetPackageVersionFromMWVersionFile();
                // An upgrade is refused when the package version is the same as or lower than the
                // installed one. An empty package version skips this check. If the installed
                // version string is empty or malformed, System.Version throws and the outer catch
                // fails the upgrade.
                if (!string.IsNullOrEmpty(strPackageVersion) && new System.Version(strPackageVersion) <= new System.Version(strProductVersionBeforeUpgrade))
                {
                    bRet = true;
                    SetupLog.Warn(this._strMWProductName + " - cannot be upgraded to the same version or an older version. " + Environment.NewLine
                        + "Product version before upgrade: " + strProductVersionBeforeUpgrade + Environment.NewLine
                        + "Upgrade package version: " + strPackageVersion);
                    FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_CannotUpgradeToSameVersion");
                    LastInstallationError = "Cannot be upgraded to the same version or an older version.";
                    SetupLog.Warn(LastInstallationError);
                    ErrorCode = InstallPackageErrorCode.PackageCannotBeUpgradeToSameOrOlderVersion;
                    InstallStatus = OMInstallStatus.Success;
                    RegisterDM cRegisterDM = new RegisterDM();
                    cRegisterDM.SilentRegister();

                    return bRet;
                }

                // The install folder is used for the disk-space check and is then passed to
                // PrepareUpgradeDM.
                string strInstalldir = Utils.GetOMInstallPath();

                // The last argument is the required free space in GB: 1 for a Device Manager
                // upgrade, as the log text says, and 2 for Onsite Manager below.
                bRet = Midalin.MW.Install.Business.SetupHelper.IsDiskSpaceOKForOMUpgrade(strInstalldir, 1);
                if (!bRet)
                {
                    SetupLog.Fatal("Device Manager device does not have the minimal disk space (1 GB) required for upgrade to continue.");
                    FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_InstallationFailed");
                    LastInstallationError = "Insufficient disk space for Device Manager upgrade to continue.";
                    ErrorCode = InstallPackageErrorCode.NotEnoughSpaceForUpgrade;
                    InstallStatus = OMInstallStatus.Warning;
                    return bRet;
                }

                // When preparation fails, this branch logs the preparation's own message and calls
                // no rollback.
                PrepareUpgradeDM prepareUpgradeDM = new PrepareUpgradeDM(ProductInitial.OM, strProductVersionBeforeUpgrade, strInstalldir);
                prepareUpgradeDM.Prepare();
                bRet = prepareUpgradeDM.Succeeded;
                if (!bRet)
                {
                    SetupLog.Fatal(prepareUpgradeDM.FriendlyError);
                    FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_InstallationFailed");
                    LastInstallationError = "Upgrade preparation Failed.";
                    ErrorCode = InstallPackageErrorCode.UpgradePrepareFailed;
                    InstallStatus = OMInstallStatus.Warning;
                    return bRet;
                }

                // Stored for InstallMsi, which needs it when the MSI exits with the restart code.
                BackupDir = prepareUpgradeDM.BackupDir;

                // Only an upgrade from exactly this version runs the extra SQL script before the
                // general database upgrade. The string compare must match exactly.
                if (strProductVersionBeforeUpgrade.Equals("6.2.0.596"))
                {
                    bRet = UpgradeSQLCE.ExecSqlScript(prepareUpgradeDM.SdfFileUsedByUpgrade);
                }
                // Because of the &&, a failed extra script also skips the general upgrade. Both
                // run against the SdfFileUsedByUpgrade path from the preparation step, and
                // PostDMUpgrade later calls CopyBackMWDataSdfDatabase on that same object.
                bRet = bRet && UpgradeSQLCE.ExeDMUpgrade(prepareUpgradeDM.SdfFileUsedByUpgrade, "MWData");

                // Points the shared SQL helper back at the configured connection after the
                // database upgrade, before anything else touches the database.
                SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(this.ConnectionString, DatabaseType.SqlCe);
                if (!bRet)
                {
                    SetupLog.Fatal(strOutError);
                    FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_DatabaseUpgradeFailed");
                    LastInstallationError = "Database upgrade failed.";
                    ErrorCode = InstallPackageErrorCode.FailedToUpgradeDatabase;
                    InstallStatus = OMInstallStatus.Warning;
                    // Each failure after preparation rolls back from the backup made by Prepare,
                    // so the previous install stays usable.
                    if (prepareUpgradeDM != null)
                    {
                        string strRollbackOutError;
                        prepareUpgradeDM.RollBackOML(out strRollbackOutError);
                    }
                    return bRet;
                }

                // The MSI runs only after the database upgrade has passed.
                bRet = this.InstallMsi();
                if (!bRet)
                {
                    SetupLog.Fatal(strOutError);
                    FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_InstallationFailed");
                    LastInstallationError = "MSI installation failed.";
                    ErrorCode = InstallPackageErrorCode.MsiInstallFailed;
                    InstallStatus = OMInstallStatus.Warning;
                    if (prepareUpgradeDM != null)
                    {
                        string strRollbackOutError;
                        prepareUpgradeDM.RollBackOML(out strRollbackOutError);
                    }
                    else
                    {
                        SetupLog.Warn("MSI installation failed but nothing was rolled back.");
                    }
                    return bRet;
                }

                // Runs only after the MSI has succeeded. It restores the upgraded data file,
                // records the new version and sets up certificates.
                PostDMUpgrade(prepareUpgradeDM, strProductVersionBeforeUpgrade);

            }
            catch (Exception exp)
            {
                // The catch only logs. The status fields keep whatever the last step set, so when
                // FriendlyError is still empty, OnFinally puts in its unknown-error message.
                bRet = false;
                SetupLog.Fatal("HandleDMMsiSilentUpgrade() Exception: " + exp.ToString());
            }

            return bRet;
        }
        /// <summary>
        /// Follows the same outline as the Device Manager upgrade, with Onsite Manager pieces. It
        /// requires 2 GB of free space, uses PrepareUpgradeOM and RollBackOM, upgrades SQL Express,
        /// and handles WSMan and an optional GPMC install before the MSI. Every failure after
        /// preparation rolls back and sets Warning.
        /// </summary>
        bool HandleOMMsiSilentUpgrade()
        {
            bool bRet = true;

            String strProductVersionBeforeUpgrade = "";
            try
            {
                // Read before preparation, because PrepareUpgradeOM and UpgradeComponent both take
                // it.
                strProductVersionBeforeUpgrade = Utils.GetInstalledOMProductVersion().ToString();
                Utils.WriteRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager", "MWProductVersionBeforeUpgrade", strProductVersionBeforeUpgrade);
            }
            catch
            {
                strProductVersionBeforeUpgrade = Utils.ReadRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager", "MWProductVersionBeforeUpgrade");
                SetupLog.Info(string.Format("Get existing OM product version from {0} registry. Version: {1} ", "MWProductVersionBeforeUpgrade".ToString(), strProductVersionBeforeUpgrade));
            }

            string strPackageVersion = this.GetPackageVersionFromMWVersionFile();
            try
            {
                if (!string.IsNullOrEmpty(strPackageVersion) && new System.Version(strPackageVersion) <= new System.Version(strProductVersionBeforeUpgrade))
                {
                    // For Onsite Manager the same condition fails the upgrade with a Warning, but
                    // the site is still re-registered.
                    bRet = false;
                    SetupLog.Fatal(this._strMWProductName + " - cannot be upgraded to the same version or an older version. " + Environment.NewLine
                        + "Current target product version: " + strProductVersionBeforeUpgrade + Environment.NewLine
                        + "Upgrade package version: " + strPackageVersion);
                    FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_CannotUpgradeToSameVersion");
                    LastInstallationError = "Cannot be upgraded to the same version or an older version.";
                    ErrorCode = InstallPackageErrorCode.PackageCannotBeUpgradeToSameOrOlderVersion;
                    InstallStatus = OMInstallStatus.Warning;
                    // The re-registration result is not used, and the method returns false either
                    // way.
                    OneclickUpgradeRegisterOM();

                    return bRet;
                }

                string strInstalldir = Utils.GetOMInstallPath();

                // The disk check runs before preparation, so nothing has been backed up or changed
                // when it fails.
                bRet = Midalin.MW.Install.Business.SetupHelper.IsDiskSpaceOKForOMUpgrade(strInstalldir, 2);
                if (!bRet)
                {
                    SetupLog.Fatal("Onsite Manager device does not have the minimal disk space (2 GB) required for upgrade to continue.");
                    FriendlyError = _strMWProductName + " " + _resourceManager.GetString("IDS_InstallationFailed");
                    LastInstallationError = "Insufficient disk space for Onsite Manager upgrade to continue.";
                    ErrorCode = InstallPackageErrorCode.NotEnoughSpaceForUpgrade;
                    InstallStatus = OMInstallStatus.Warning;
                    return bRet;
                }

                PrepareUpgradeOM prepareUpgradeOM = new PrepareUpgradeOM(ProductInitial.OM, strProductVersionBeforeUpgrade, strInstalldir, false);
                prepareUpgradeOM.Prepare();
                bRet = prepareUpgradeOM.Succeeded;
                if (!bRet)
                {
                    //clean-up involved..
                    FriendlyError = _resourceManager.GetString("IDS_FailedToPrepareOMDB");
                    LastInstallationError = "Upgrade preparation Failed.";
                    ErrorCode = InstallPackageErrorCode.UpgradePrepareFailed;
                    InstallStatus = OMInstallStatus.Warning;
                    String strRollbackOutError;
                    // A failed rollback is only logged, and the user still sees the preparation
                    // error.
                    if (!prepareUpgradeOM.RollBackOM(out strRollbackOutError))
                    {
                        SetupLog.Fatal("Failed to rollback - " + strRollbackOutError);
                    }

                    return bRet;
                }

                BackupDir = prepareUpgradeOM.BackupDir;

                // Reads the connection string again after preparation rather than using the cached
                // one, because preparation may have changed the database setup.
                var strUpdatedConnectionString = ConfigurationHelper.GetOMConnectionString(false);
                // The same database name is passed to the Device Manager upgrade, only there
                // through the SQL CE upgrader.
                bRet = UpgradeSQLExpress.ExeOMUpgrade(strUpdatedConnectionString, "MWData");

                if (!bRet)
                { //clean-up involved..
                    FriendlyError = _resourceManager.GetString("IDS_FailedToUpgradeOMDB");
                    LastInstallationError = "Database upgrade failed.";
                    ErrorCode = InstallPackageErrorCode.FailedToUpgradeDatabase;
                    InstallStatus = OMInstallStatus.Warning;
                    String strRollbackOutError;
                    if (!prepareUpgradeOM.RollBackOM(out strRollbackOutError))
                    {
                        SetupLog.Fatal("Failed to rollback - " + strRollbackOutError);
                    }

                    return bRet;
                }

                // Built with the pre-upgrade version and false. It performs the WSMan and GPMC
                // steps and reports whether GPMC asked for a reboot.
                UpgradeComponent cUpgradeComponentOM = new UpgradeComponent(strProductVersionBeforeUpgrade, false);

                // WSMan Handling
                cUpgradeComponentOM.HandleWSMan();

                // GPMC is installed only on domain-joined machines where it is missing. A reboot
                // it needs is prepared here and reported after the MSI.
                if (Midalin.MW.Install.Business.Component.ComponentGpmc.IsPartOfDomain())
                {
                    if (!LANRITOR.Common.OMInstall.DetectGpmcInstallationStatus.IsGpmcOK())
                    {
                        // No reboot happens here. BeforeReboot runs, and the flag later turns the
                        // report into RequireReboot and keeps the launcher installed.
                        cUpgradeComponentOM.InstallGpmc(true);

                        if (cUpgradeComponentOM.RequireRebootByGpmc)
                        {
                            OMUpgradeRebootHandling.BeforeReboot();
                            this.RequireRebootByGpmc = true;
                        }
                    }
                }

                bRet = this.InstallMsi();
                if (!bRet)
                { //clean-up involved..
                    // This failure path falls through to the final return with bRet false, so no
                    // early return is needed.
                    this.InstallStatus = OMInstallStatus.Warning;
                    FriendlyError = _resourceManager.GetString("IDS_FailedToUpgrade") + " " + this._strMWProductName;
                    LastInstallationError = "MSI installation failed.";
                    ErrorCode = InstallPackageErrorCode.MsiInstallFailed;
                    String strRollbackOutError;
                    if (!prepareUpgradeOM.RollBackOM(out strRollbackOutError))
                    {
                        SetupLog.Fatal("Failed to rollback - " + strRollbackOutError);
                    }
                }
                else
                {
                    // Certificates are configured with the version from before the upgrade so the
                    // upgrade path can decide what to migrate.
                    ConfigureCertificate.Configure(true, prepareUpgradeOM.ProductVersionBeforeUpgrade);
                    // Runs only after a successful MSI. Its result is ignored, so the method's
                    // result reflects the MSI alone.
                    OneclickUpgradeRegisterOM();
                }
            }
            catch (Exception exp)
            {
                bRet = false;
                SetupLog.Fatal("HandleOMMsiSilentUpgrade() Exception: " + exp.ToString());
            }

            return bRet;
        }
        /// <summary>
        /// Turns the hotfix result into InstallStatus: Warning on failure, Success otherwise. For a
        /// silent new Device Manager install, that Warning together with InstallNow's false result
        /// meets OnFinally's condition for the automatic uninstall.
        /// </summary>
        bool HandleHotfix()
        {
            bool bRet = true;
            // The silent-upgrade key is written before the hotfix runs, so the hotfix sees the run
            // as unattended.
            PreInstall.WriteSilentUpgradeOMKey();
            // The connection is set up before the hotfix runs. For an Onsite Manager this includes
            // the wait for its SQL service.
            InitOMSQLConnection();
            bRet = this.InstallHotfix();
            if (!bRet)
            {
                InstallStatus = OMInstallStatus.Warning;
            }
            else
            {
                InstallStatus = OMInstallStatus.Success;
            }
            return bRet;
        }

        /// <summary>
        /// Copies the unpacked files into the install's Bin folder, writes each setting from the
        /// settings provider into the config, and stores the uninstall value in the registry.
        /// Nothing after the connection step is caught, so a failing write or conversion throws up
        /// to InstallNow's catch.
        /// </summary>
        void SaveXMLSettingsToDbForNewInstall()
        {
            try
            {
                InitOMSQLConnection();
            }
            catch (Exception ex)
            {
                // Rethrown with a simpler message. The full exception has already been logged.
                String strError = String.Format("Failed to initialize connection string. {0} is installed properly.", this.MWProductName);
                SetupLog.Fatal(strError);
                SetupLog.Fatal(ex.ToString());
                throw new Exception(strError);
            }

            // copy xml config files
            String strUnzipFolder = Unzip.GetUnzipFolder();
            // The whole unzip folder is copied, not only the config files.
            DirectoryInfo DirSourceInfo = new DirectoryInfo(strUnzipFolder);
            String strInstallFolder = Midalin.MW.Install.Business.SetupHelper.GetInsallationPath("OM");
            strInstallFolder = Path.Combine(strInstallFolder, "Bin");
            DirectoryInfo DestInstallDir = new DirectoryInfo(strInstallFolder);
            // The unpacked config files are copied over the installed Bin folder before settings
            // are written.
            PreInstall.CopyFolder(DirSourceInfo, DestInstallDir, true);

            // set UseGlobal
            bool bUseGlobal = true;
            // Example: "1" stores True, "0" stores False, and an empty or missing value keeps the
            // default True. "yes" throws a FormatException from Convert.ToInt32.
            string UseGlobal = _MWSettingProvider.GetValue(MWSettingEntryString.UseGlobal);
            if (!string.IsNullOrEmpty(UseGlobal))
            {
                // The setting is stored as 0 or 1. A value that is not an integer throws, which
                // fails the new install through the caller.
                bUseGlobal = Convert.ToBoolean(Convert.ToInt32(UseGlobal));
            }
            // UseGlobal, NewInstallVersion, HostedInstall, the domain name and
            // IsSecondaryPackageLocal are written through ConfigurationHelper.UpdateMWConfig. The
            // URLs, install type and contact fields go through
            // OMCommonDataProvider.SetValueInMWConfig.
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.UseGlobal, bUseGlobal.ToString());

            // set SCURL
            OMCommonDataProvider.SetValueInMWConfig(MWSettingEntryString.SCURL, _MWSettingProvider.GetValue(MWSettingEntryString.SCURL));

            //set SCMessaging URL
            OMCommonDataProvider.SetValueInMWConfig(MWSettingEntryString.SCMessagingURL, SCMessagingURL);

            // set InstallType
            OMCommonDataProvider.SetValueInMWConfig(MWSettingEntryString.InstallType, _MWSettingProvider.GetValue(MWSettingEntryString.InstallType));

            // set NewInstallVersion
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.NewInstallVersion, _MWSettingProvider.GetValue(MWSettingEntryString.NewInstallVersion));

            // set HostedInstall
            bool bHostedInstall = false;
            // The default here is false, unlike UseGlobal, whose default is true. The same 0-or-1
            // conversion applies.
            string HostedInstall = _MWSettingProvider.GetValue(MWSettingEntryString.HostedInstall);
            if (!string.IsNullOrEmpty(HostedInstall))
            {
                bHostedInstall = Convert.ToBoolean(Convert.ToInt32(HostedInstall));
            }
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.HostedInstall, bHostedInstall.ToString());

            // set Domain name
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.VarDomainName, _MWSettingProvider.GetValue(MWSettingEntryString.VarDomainName));

            // set IsSecondaryPackageLocal
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.IsSecondaryPackageLocal, _MWSettingProvider.GetValue(MWSettingEntryString.IsSecondaryPackageLocal));

            // Get Uninstall password and save it in registry - MWUP
            string strMWUP = BrandingUtil.ReadOmDesktopXmlAndExtractUninstallPassword(strInstallFolder);
            // The value comes from the desktop XML in the install folder, which is read after the
            // copy above has placed the unpacked files there.
            Utils.WriteRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install", "MWUP", strMWUP);

            // set contact info
            OMCommonDataProvider.SetValueInMWConfig(MWSettingEntryString.CustomerContact_Name, _MWSettingProvider.GetValue(MWSettingEntryString.CustomerContact_Name));
            // Contact values are passed through exactly as the provider returns them, empty ones
            // included.
            OMCommonDataProvider.SetValueInMWConfig(MWSettingEntryString.CustomerContact_Address, _MWSettingProvider.GetValue(MWSettingEntryString.CustomerContact_Address));
            OMCommonDataProvider.SetValueInMWConfig(MWSettingEntryString.CustomerContact_Phone, _MWSettingProvider.GetValue(MWSettingEntryString.CustomerContact_Phone));
            OMCommonDataProvider.SetValueInMWConfig(MWSettingEntryString.CustomerContact_Email, _MWSettingProvider.GetValue(MWSettingEntryString.CustomerContact_Email));
            OMCommonDataProvider.SetValueInMWConfig(MWSettingEntryString.VarContact_Name, _MWSettingProvider.GetValue(MWSettingEntryString.VarContact_Name));
            OMCommonDataProvider.SetValueInMWConfig(MWSettingEntryString.VarContact_Address, _MWSettingProvider.GetValue(MWSettingEntryString.VarContact_Address));
            OMCommonDataProvider.SetValueInMWConfig(MWSettingEntryString.VarContact_Phone, _MWSettingProvider.GetValue(MWSettingEntryString.VarContact_Phone));
            OMCommonDataProvider.SetValueInMWConfig(MWSettingEntryString.VarContact_Email, _MWSettingProvider.GetValue(MWSettingEntryString.VarContact_Email));
        }
        /// <summary>
        /// Returns false with an empty strOutError when the install type or OMGuid step throws.
        /// When SaveSCUrl fails, it returns false with that call's error text.
        /// </summary>
        bool SaveSettings(out string strOutError)
        {
            bool bRet = true;
            strOutError = "";
            try
            {
                strOutError = "";
                // Both steps must succeed before the service center URL is saved.
                ConfigurationHelper.SetInstallType(true);
                _configOML.SetOMGuid();
            }
            catch (Exception e)
            {
                SetupLog.Fatal("Failed to save OML settings to database." + e.ToString());
                bRet = false;
            }

            if (bRet)
            {
                // SaveSCUrl fills strOutError itself when it fails.
                bRet = _configOML.SaveSCUrl(out strOutError);
            }
            return bRet;
        }

        /// <summary>
        /// Gets the desktop path and argument from SetRunKeyForOMDesktop, which also stores them in
        /// the Run key.
        /// </summary>
        private void LaunchOMDesktop()
        {
            string strOMDesktopExe;
            string strArg;
            SetRunKeyForOMDesktop(out strOMDesktopExe, out strArg);
            // The run key is always written so the desktop starts at logon. It is launched now
            // only for a manual new install, because silent and upgrade runs may have no
            // interactive user.
            if (!this.IsUpgrade && !IsSilentNewInstall)/// Silent New does not need to do it manually so intalling device managers can be done via a systems manager without manual login!
            {
                LaunchOMDesktop(strOMDesktopExe, strArg);
            }
        }
        /// <summary>
        /// Builds the command line from the quoted exe path followed by /l, for example
        /// "&lt;install&gt;\bin\OMDesktop.exe" /l, and stores it as the OMDesktop value. The out
        /// values are set even when the key cannot be opened, so the caller can still launch the
        /// process.
        /// </summary>
        static void SetRunKeyForOMDesktop(out string strOMDesktopExe, out string strArg)
        {
            const string _runKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run";
            strOMDesktopExe = "";
            strArg = "/l";

            strOMDesktopExe = Utils.GetOMInstallPath();
            strOMDesktopExe = Path.Combine(strOMDesktopExe, @"bin\OMDesktop.exe");
            string runValue = "\"" + strOMDesktopExe + "\" " + strArg;
            // The Run key path is adjusted for 64-bit registry redirection before it is opened.
            RegistryKey cRegistryKey = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(_runKey), true);
            // A missing key is only logged. A failed write is logged in the catch, and the key is
            // closed in finally either way.
            if (null != cRegistryKey)
            {
                try
                {
                    cRegistryKey.SetValue("OMDesktop", runValue);
                    SetupLog.Info("Created a run key OMDesktop.");
                }
                catch
                {
                    SetupLog.Fatal("Failed to create a run key - OMDesktop.");
                }
                finally
                {
                    cRegistryKey.Close();
                }
            }
            else
            {
                SetupLog.Fatal("SetRunKeyForOMDesktop() - Could not find key " + _runKey);
            }
        }
        /// <summary>
        /// Starts the process without waiting for it or checking its exit. Start throws if the exe
        /// is missing, and from InstallNow that exception reaches the catch and counts as
        /// unexpected.
        /// </summary>
        public static void LaunchOMDesktop(string strOMDesktopExe, string strArg)
        {
            SetupLog.Info("Starting OMDesktop.exe");
            ProcessStartInfo pInfo = new ProcessStartInfo();
            pInfo.FileName = strOMDesktopExe;
            pInfo.Arguments = strArg;
            Process cProcess = new Process();
            cProcess.StartInfo = pInfo;
            cProcess.Start();
        }

        /// <summary>
        /// Sends one progress row to the central service. Both callers ignore the result, so a
        /// failed progress send never stops the install.
        /// </summary>
        bool ReportDMSilentNewInstallProgressToSC()
        {
            bool bSucc = true;
            String strOutError;

            // Only silent installs with an OMGuid report progress. Fields not known yet are sent
            // empty.
            if (OMGuid != System.Guid.Empty)
            {
                DataSet ds = new DataSet();
                DataTable dt = new DataTable();

                // The enums are sent as their integer values, and fields not known yet are sent
                // empty.
                dt.Columns.Add("OMGuid");
                dt.Columns.Add("TemplateGuid");
                dt.Columns.Add("Version");
                dt.Columns.Add("InstallStatusID");
                dt.Columns.Add("LastError");
                dt.Columns.Add("OSName");
                dt.Columns.Add("OSVersion");
                dt.Columns.Add("SQLServerVersion");
                dt.Columns.Add("IsSqlLocal");
                dt.Columns.Add("PackageDescription");
                dt.Columns.Add("InstallTitle");
                dt.Columns.Add("ErrorCode");
                dt.Columns.Add("VarDomainName");

                DataRow dr = dt.NewRow();

                dr["OMGuid"] = OMGuid;
                // A new template GUID is created on every call, so each progress row carries its
                // own.
                dr["TemplateGuid"] = System.Guid.NewGuid();
                dr["Version"] = "";
                dr["InstallStatusID"] = (int)InstallStatus;
                dr["LastError"] = LastInstallationError;
                dr["OSName"] = "";
                dr["OSVersion"] = "";
                dr["SQLServerVersion"] = "";
                // IsSqlLocal is sent as a database null.
                dr["IsSqlLocal"] = DBNull.Value;
                dr["PackageDescription"] = "";
                dr["InstallTitle"] = "Managed Workplace Device Manager";
                dr["ErrorCode"] = (int)ErrorCode;
                dr["VarDomainName"] = VarDomainName;

                dt.Rows.Add(dr);
                ds.Tables.Add(dt);

                SetupLog.Info(String.Format("Sending installation Status: {0}, Code: {1} Info: \"{2}\" to Service Center.", InstallStatus.ToString(), ErrorCode.ToString(), LastInstallationError));

                bSucc = SCMessaging.SendInstallInfoToSC(SCMessagingURL, ds, out strOutError);
            }

            return bSucc;
        }
        /// <summary>
        /// Builds and sends the main install record and, when a hotfix ran, a second record for it.
        /// Any send failure or exception sets Warning and returns false. When no record is sent at
        /// all, the method returns true.
        /// </summary>
        bool SendInstallInfoToSC()
        {
            bool bSucc = true;
            string strOutError = "";
            // The reporting condition below amounts to Success, or an upgrade, or a non-empty
            // OMGuid. Example: a failed manual new install with Error, no upgrade and an empty
            // OMGuid sends nothing.
            try
            {
                // Progress is reported only when one of three things holds: the install succeeded,
                // it is an upgrade (reported whatever the status), or a silent install was given
                // an OMGuid. A failed manual new install without an OMGuid is only logged.
                if (InstallStatus == OMInstallStatus.Success || (InstallStatus != OMInstallStatus.Success && IsUpgrade) || OMGuid != System.Guid.Empty)
                {
                    if (InstallStatus == OMInstallStatus.Success)
                    {
                        // On success the status is rewritten to RequireReboot when GPMC or the MSI
                        // asked for a restart during an upgrade. This is the only place those two
                        // flags reach the central service.
                        if (IsUpgrade && (this.RequireRebootByGpmc || this.RequireRebootByOM))
                        {
                            InstallStatus = OMInstallStatus.RequireReboot;
                            ErrorCode = InstallPackageErrorCode.UpgradeOrInstalledRequireReboot;
                        }
                        else
                        {
                            ErrorCode = InstallPackageErrorCode.NewInstallSucceeded;
                        }

                    }

                    // Silent installs keep the progress text unchanged while the report is sent.
                    if (!IsSilentNewInstall)
                    {
                        _strCurrentInstallStatus = _resourceManager.GetString("IDS_SendingInstallationInfoToSC");
                    }
                    SetupLog.Info("Sending installation information to Service Center.");
                    Guid InstallationSiteGuid;
                    String pkgVersion = "";
                    String SqlServerVersion = "";
                    // Starts as a fresh GUID for the silent case, and the else branch below sets
                    // it to empty.
                    Guid uniqueTemplateGuid = System.Guid.NewGuid();
                    // For a silent new install the site is identified by the OMGuid passed in, and
                    // a fresh template GUID is used. Version and SQL details are only gathered
                    // when the product is really installed, because reading them earlier would
                    // throw and be reported as a Warning.
                    if (OMGuid != System.Guid.Empty) // silent new install
                    {
                        InstallationSiteGuid = this.OMGuid;
                        if (InstallStatus != OMInstallStatus.Error && SetupHelper.IsOMLInstalled())
                        {
                            SqlServerVersion = DataBaseUtil.GetSQLServerVersion();
                            pkgVersion = GetOMProductVersionWithoutHotfixVersion();
                        }
                    }
                    else
                    {
                        // Outside the silent case, the site GUID, package version and SQL version
                        // are read from the installed product. If any of these throws, the catch
                        // below sets Warning and no record is sent.
                        InstallationSiteGuid = DataBaseUtil.GetSiteGUID();
                        pkgVersion = this.GetOMProductVersionWithoutHotfixVersion();
                        SqlServerVersion = DataBaseUtil.GetSQLServerVersion();
                        // An existing site reports with an empty template GUID. Only the
                        // silent-new-install path sends a fresh one.
                        uniqueTemplateGuid = System.Guid.Empty;
                    }

                    // The same dataset builder is used for both records. The hotfix record differs
                    // in its version, an empty description and the hotfix title.
                    DataSet ds = ConfigurationHelper.GetInstallStatusDataSet(InstallationSiteGuid, uniqueTemplateGuid, pkgVersion, InstallStatus, LastInstallationError, SqlServerVersion, true, this.MsiPakcageDescription, this.MWProductName, out strOutError, ErrorCode, VarDomainName);
                    if (null != ds)
                    {
                        if (InstallStatus == OMInstallStatus.Success)
                        {
                            SetupLog.Info(String.Format("Sending installation Status: {0}", InstallStatus.ToString()));
                        }
                        else
                        {
                            SetupLog.Info(String.Format("Sending installation Status: {0}, Code: {1} Info: \"{2}\" to Service Center.", InstallStatus.ToString(), ErrorCode.ToString(), LastInstallationError));
                        }

                        bSucc = SCMessaging.SendInstallInfoToSC(SCMessagingURL, ds, out strOutError);
                        // A failed main send still lets the hotfix record be tried.
                        if (!bSucc)
                        {
                            InstallStatus = OMInstallStatus.Warning;
                            SetupLog.Fatal(" SCMessaging.SendInstallInfoToSC out error: " + strOutError);
                        }
                    }
                    else
                    {
                        SetupLog.Fatal("Could not get the install status dataset to send error " + strOutError + " to Service Center.");
                        InstallStatus = OMInstallStatus.Warning;
                        bSucc = false;
                    }

                    // A second record is sent for the hotfix with the same status and error as the
                    // main record. If both sends run, bSucc is true only when both succeed.
                    if (HotfixInstallLaunched)
                    {
                        SetupLog.Info("Sending hotfix installation information to Service Center.");
                        // The hotfix record always goes with an empty template GUID, even in the
                        // silent case.
                        uniqueTemplateGuid = System.Guid.Empty;
                        SetupLog.Info("TemplateGuid_Hotfix = " + uniqueTemplateGuid);
                        // The current product version is read after the hotfix has run, so this is
                        // the version the hotfix left installed, despite the variable name.
                        String hotfixVersionbeforeUpgrade = Utils.GetInstalledOMProductVersion().ToString();
                        ds = ConfigurationHelper.GetInstallStatusDataSet(InstallationSiteGuid, uniqueTemplateGuid, hotfixVersionbeforeUpgrade, InstallStatus, LastInstallationError, SqlServerVersion, true, "", this.HotfixTitle, out strOutError, ErrorCode, VarDomainName);
                        if (ds != null)
                        {
                            SetupLog.Info("HotfixInstallLaunched - sending info to SC. Hotfix version: " + hotfixVersionbeforeUpgrade);
                            if (LastInstallationError.Length > 0)
                            {
                                SetupLog.Info("Sending hotfix installation error - " + LastInstallationError + " to Service Center");
                            }
                            bool bHotfixSucc = SCMessaging.SendInstallInfoToSC(SCMessagingURL, ds, out strOutError);
                            if (!bHotfixSucc)
                            {
                                bSucc = false;
                                SetupLog.Fatal("SCMessaging.SendInstallInfoToSC for hotfix install - error: " + strOutError);
                                InstallStatus = OMInstallStatus.Warning;
                            }
                        }
                        else
                        {
                            SetupLog.Fatal("Failed to get InstallStatusDataSet.");
                            bSucc = false;
                            InstallStatus = OMInstallStatus.Warning;
                        }
                    }
                    else
                    {
                        SetupLog.Info("Hotfix install flag (HotfixInstallLaunched) is false.");
                    }
                }
                else
                {
                    SetupLog.Info(string.Format("Installation info is not send with InstallStatus: {0}, IsUpgrade: {1}", InstallStatus.ToString(), IsUpgrade.ToString()));
                }
            }
            catch (Exception e)
            {
                InstallStatus = OMInstallStatus.Warning;
                bSucc = false;
                SetupLog.Fatal("SendInstallInfoToSC() Exception: " + e.ToString());
            }

            return bSucc;
        }

        /// <summary>
        /// Returns the file version of the setup DLL in the install's bin folder.
        /// FileVersionInfo.GetVersionInfo throws FileNotFoundException when that file is missing.
        /// </summary>
        String GetOMProductVersionWithoutHotfixVersion()
        {
            string strLanritorSetupFullPath = Utils.GetOMInstallPath();
            strLanritorSetupFullPath = Path.Combine(strLanritorSetupFullPath, "bin");
            strLanritorSetupFullPath = Path.Combine(strLanritorSetupFullPath, "LANRITOR.Setup.dll");

            return (FileVersionInfo.GetVersionInfo(strLanritorSetupFullPath)).FileVersion;
        }
        /// <summary>
        /// Has three outcomes: an MSI package, with or without a nested hotfix 7z; a hotfix exe
        /// alone; or neither, which fails. The MSI and hotfix fields are set along the way, and an
        /// exception from GetHotfixTitle is not caught here.
        /// </summary>
        bool UnZipPackage(string str7zFileName, out string strOutError)
        {
            bool bRet = true;
            strOutError = "";
            FileInfo fileInfo = new FileInfo(str7zFileName);
            // The check runs before the unzip folder is cleaned, so a missing download leaves the
            // folder as it was.
            if (!fileInfo.Exists)
            {
                bRet = false;
                strOutError = "Package does not exist." + str7zFileName;
                return bRet;
            }

            string strOutFolder = Unzip.GetUnzipFolder();
            // The folder is emptied first, so files from an earlier run cannot be taken for this
            // package's MSI or hotfix.
            SetupHelper.CleanFolder(strOutFolder);
            Unzip.Unzip_7z(str7zFileName, strOutFolder);

            String strExtractedMsiFullPath = Path.Combine(strOutFolder, this.MsiFileName);
            if (System.IO.File.Exists(strExtractedMsiFullPath))
            {
                this.MsiSetupExist = true;
                this.MsiFullPath = strExtractedMsiFullPath;
                this.MsiPakcageDescription = GetMsiPackageDescriptionFromTxtFile(strOutFolder);
                // Inside an MSI package, the hotfix sits in a 7z that is unpacked into a Hotfix
                // subfolder. A missing 7z or exe there is not an error.
                String str7zPath = Path.Combine(strOutFolder, this.Hotfix7zFileName);
                if (System.IO.File.Exists(str7zPath))
                {
                    String strHotfixFolder = Path.Combine(strOutFolder, "Hotfix");
                    Unzip.Unzip_7z(str7zPath, strHotfixFolder);
                    String strHotfixExeFullPath = Path.Combine(strHotfixFolder, this.HotfixExeFileName);
                    if (System.IO.File.Exists(strHotfixExeFullPath))
                    {
                        this.LegacyHotfixExist = true;
                        this.HotfixExeFullPath = strHotfixExeFullPath;
                        this.HotfixTitle = this.GetHotfixTitle(strHotfixExeFullPath);
                    }
                }
            }
            else
            {
                // Without an MSI, the package must hold the hotfix exe at its top level.
                // MsiSetupExist stays false, so the MSI step is skipped later.
                String strHotfixExeFullPath = Path.Combine(strOutFolder, this.HotfixExeFileName);
                if (System.IO.File.Exists(strHotfixExeFullPath))
                {
                    this.LegacyHotfixExist = true;
                    this.HotfixExeFullPath = strHotfixExeFullPath;
                    this.HotfixTitle = this.GetHotfixTitle(strHotfixExeFullPath);
                }
                else
                {
                    bRet = false;
                    strOutError = "Could not find any expected packages.";
                }
            }
            return bRet;
        }
        /// <summary>
        /// Runs msiexec silently and judges success by whether the product is installed afterwards.
        /// Every outcome other than success leaves a message that the finally block logs.
        /// </summary>
        bool InstallMsi()
        {
            bool bRet = true;
            String strFailureString = "";

            try
            {
                if (System.IO.File.Exists(this.MsiFullPath))
                {
                    string strMsiWorkingDir = Path.GetDirectoryName(this.MsiFullPath);
                    // /i installs the package, /qn shows no user interface, and /l* writes a full
                    // log to MsiLogFileName. Example: /i "X.msi" /qn /l* "Y.log".
                    string strArgs = String.Format(" /i \"{0}\" /qn /l* \"{1}\" ", this.MsiFullPath, this.MsiLogFileName);
                    // An upgrade of Onsite Manager passes UPGRADEFROM62=true to the MSI.
                    if (!IsOML && IsUpgrade)// Upgrade Onsite Miniserver 
                    {
                        strArgs = String.Format(" /i \"{0}\" /qn /l* \"{1}\" UPGRADEFROM62=true ", this.MsiFullPath, this.MsiLogFileName);
                    }
                    int nErrorLevel = SetupHelper.StartHiddenPocess("msiexec.exe", strArgs, strMsiWorkingDir);

                    // Windows Installer exits with 1641 when it has started a restart itself. That
                    // exit counts as success here, and RequireRebootByOM is set so
                    // SendInstallInfoToSC reports RequireReboot instead of success. Success is
                    // still confirmed below from the installed-product check, not from the exit
                    // code.
                    if (nErrorLevel == 1641)
                    {
                        this.RequireRebootByOM = true;
                        strFailureString = this.MsiFullPath + " installation requires a reboot.";
                        bRet = true;

                        // The reboot path only reloads the messaging URL on an upgrade. BackupDir
                        // must already hold the folder set by the upgrade preparation, or the
                        // config files are looked up under an empty base path.
                        if (this.IsUpgrade)
                        {
                            string strScMessagingUrl;
                            HandleOMUpgradeReboot(this.BackupDir, out strScMessagingUrl);
                            if (!String.IsNullOrEmpty(strScMessagingUrl))
                            {
                                SetupLog.Warn("Updated SCMessagingURL from " + this.SCMessagingURL + " to " + strScMessagingUrl);
                                this.SCMessagingURL = strScMessagingUrl;
                            }
                        }
                    }

                    // The exit code is never read for success. Success is taken from whether the
                    // product is actually registered as installed after msiexec returns, so a zero
                    // exit with nothing installed still fails.
                    if (IsOML)
                    {
                        bRet = SetupHelper.IsOMLInstalled();
                    }
                    else
                    {
                        bRet = SetupHelper.IsOMInstalled();
                        if (this.IsUpgrade)
                        {
                            // After an Onsite Manager upgrade, the silent-upgrade key is written
                            // whatever the installed-product check returned.
                            PreInstall.WriteSilentUpgradeOMKey();
                        }
                    }

                    if (!bRet)
                    {
                        strFailureString = "Failed to install " + this.MsiFullPath;
                    }
                    else
                    {
                        this.MsiInstalled = true;
                    }
                }
                else
                {
                    bRet = false;
                    strFailureString = "Could not find MSI package " + this.MsiFullPath;
                }
            }
            catch (System.Exception ex)
            {
                bRet = false;
                strFailureString = "MSI installation error: " + ex.Message;
            }
            finally
            {
                // The reboot message set for the restart code is also logged here as fatal, even
                // when the product check passed.
                if (!String.IsNullOrEmpty(strFailureString))
                {
                    SetupLog.Fatal(strFailureString);
                }
            }
            return bRet;
        }
        /// <summary>
        /// Prefers the CDN hotfix when its manifest exists, and otherwise runs the unpacked hotfix
        /// exe. A failing exit code sets the error fields through SetHotfixErrorCode.
        /// </summary>
        bool InstallHotfix()
        {
            bool bRet = true;
            // Set before anything runs, so the hotfix result is reported even when the hotfix
            // fails to start.
            this.HotfixInstallLaunched = true;
            int nExitCode;
            if (this.CdnHotfixProvider.ManifestExists)
            {
                // The ?? keeps the progress text non-null when the resource is missing.
                _strCurrentInstallStatus = _resourceManager.GetString("IDS_InstallingCdnHotfix") ?? "";
                CdnHotfixInstall cdnHotfixInstall = new CdnHotfixInstall(this.CdnHotfixProvider);
                bRet = cdnHotfixInstall.InstallCdnHotfix();
                // A success exit code does not override a false result from InstallCdnHotfix, and
                // a failing code overrides a true one.
                nExitCode = cdnHotfixInstall.HotfixExitCode;
                // A non-success exit code fails the step. SetHotfixErrorCode leaves the error
                // fields unchanged for codes it does not list.
                if (nExitCode != (int)EHotfixExitCode.Succeeded)
                {
                    bRet = false;
                    this.SetHotfixErrorCode(nExitCode);
                }
            }
            else
            {
                _strCurrentInstallStatus = _resourceManager.GetString("IDS_Installing") + " " + this.HotfixTitle;
                if (System.IO.File.Exists(this.HotfixExeFullPath))
                {
                    try
                    {
                        string hotfixDir = System.IO.Path.GetDirectoryName(this.HotfixExeFullPath);
                        // the hotfix exe will copy files from hotfix installation directory to OM installation directory. so need full path and current directory.
                        SetupHelper.WriteRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install", "SilentHotfix", "true");
                        ProcessStartInfo pInfo = new ProcessStartInfo();
                        pInfo.FileName = this.HotfixExeFullPath;
                        pInfo.WorkingDirectory = hotfixDir;
                        pInfo.CreateNoWindow = true;
                        pInfo.Arguments = "";
                        pInfo.UseShellExecute = false;
                        // Both outputs are redirected and read asynchronously, which keeps the
                        // child from blocking on a full pipe while WaitForExit waits. Nothing is
                        // done with the text.
                        pInfo.RedirectStandardOutput = true;
                        pInfo.RedirectStandardError = true;
                        pInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        Process cProcess = new Process();
                        cProcess.StartInfo = pInfo;
                        cProcess.Start();
                        cProcess.BeginOutputReadLine();
                        cProcess.BeginErrorReadLine();
                        // WaitForExit has no timeout, so the run waits for as long as the hotfix
                        // runs.
                        cProcess.WaitForExit();
                        nExitCode = cProcess.ExitCode;
                        SetupLog.Info("Hotfix exit code: " + nExitCode.ToString());
                    }
                    catch (Exception exception)
                    {
                        bRet = false;
                        SetupLog.Fatal("Failed to apply hotfix " + HotfixExeFullPath + Environment.NewLine + exception.ToString());
                        // A hotfix that cannot be launched is given exit code 999 so it takes the
                        // failure path below.
                        nExitCode = 999;
                    }

                    if (nExitCode != (int)EHotfixExitCode.Succeeded)
                    {
                        bRet = false;
                        this.SetHotfixErrorCode(nExitCode);
                    }
                }
                else
                {
                    bRet = false;
                    // The resource text is followed directly by the expected path, with no
                    // separator.
                    FriendlyError = _resourceManager.GetString("HotfixFailedToFindPackage") + HotfixExeFullPath;
                    LastInstallationError = "Could not find hotfix package.";
                    ErrorCode = InstallPackageErrorCode.LegacyHotfix_Package_NotFoundInSpecifiedPath;
                }
            }
            return bRet;
        }
        string GetHotfixTitle(string strHotfixExeFileName)
        {
            // Reads the Title appSetting from the hotfix exe's .config file. External resolution
            // is turned off. A missing file or key throws to the caller.
            string strTitle = "";
            string strHotfixConfigFileName = strHotfixExeFileName + ".config";
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(strHotfixConfigFileName);
            String strXPath = "//configuration/appSettings/add[@key='Title']";
            XmlNode xmlNode = xmlDoc.SelectSingleNode(strXPath);
            strTitle = xmlNode.Attributes["value"].Value;

            return strTitle;
        }
        /// <summary>
        /// Returns the trimmed text of MWPackage.txt, a fixed default when the file is missing, or
        /// an empty string when reading fails.
        /// </summary>
        string GetMsiPackageDescriptionFromTxtFile(string strMsiPackageDir)
        {
            string strMsiPackageDescription = "";
            Stream fs = null;
            try
            {
                // A missing description file gives a fixed default. A read error gives an empty
                // description.
                String strTxtFileName = Path.Combine(strMsiPackageDir, "MWPackage.txt");
                if (System.IO.File.Exists(strTxtFileName))
                {
                    fs = new FileStream(strTxtFileName, FileMode.Open, FileAccess.Read);
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        // The whole file is read and trimmed at both ends, so a file with several
                        // lines gives a description with several lines.
                        strMsiPackageDescription = sr.ReadToEnd().Trim();
                    }
                }
                else
                {
                    SetupLog.Warn("Package info file does not exist - " + strTxtFileName);
                    strMsiPackageDescription = "MW2011 Package 1";
                }
            }
            catch (Exception exp)
            {
                SetupLog.Warn("Failed to get package description. " + Environment.NewLine + exp.ToString());
                strMsiPackageDescription = "";
            }
            finally
            {
                // The using block has already closed the stream through its reader, and a second
                // Close has no further effect.
                if (fs != null)
                {
                    fs.Close();
                }
            }
            return strMsiPackageDescription;
        }
        /// <summary>
        /// Maps known hotfix exit codes to the user message, log text and error code. Any other
        /// value returns without changing them.
        /// </summary>
        private void SetHotfixErrorCode(int nExitCode)
        {
            switch (nExitCode)
            {
                // Each listed case sets all three fields together, so the user text, log text and
                // code always describe the same hotfix failure.
                case (int)EHotfixExitCode.NotSupportedTargetVersion:
                    this.FriendlyError = _resourceManager.GetString("HotfixVersionNotSupported");
                    this.LastInstallationError = "The target OM version is not a supported hotfix version.";
                    this.ErrorCode = InstallPackageErrorCode.LegacyHotfix_Version_Not_Supported;
                    break;
                case (int)EHotfixExitCode.FailedToStopMWExpertSystemService:
                    this.FriendlyError = _resourceManager.GetString("HotfixFailedToStopExpert");
                    this.LastInstallationError = "Hotfix failed to stop MWExpertSystem Windows Service.";
                    this.ErrorCode = InstallPackageErrorCode.LegacyHotfix_Failed_To_Stop_MWExpertSystem_Service;
                    break;
                case (int)EHotfixExitCode.FailedToStartMWExpertSystemService:
                    this.FriendlyError = _resourceManager.GetString("HotfixFailedToStartExpert");
                    this.LastInstallationError = "Hotfix failed to start MWExpertSystem Windows Service.";
                    this.ErrorCode = InstallPackageErrorCode.LegacyHotfix_Failed_To_Start_MWExpertSystem_Service;
                    break;
                case (int)EHotfixExitCode.FailedToStopOMNetworkService:
                    this.FriendlyError = _resourceManager.GetString("HotfixFailedToStopOMNetwork");
                    this.LastInstallationError = "Hotfix failed to stop OMNetworkService Windows Service.";
                    this.ErrorCode = InstallPackageErrorCode.LegacyHotfix_Failed_To_Stop_OMNetworkService;
                    break;
                case (int)EHotfixExitCode.FailedToStartOMNetworkService:
                    this.FriendlyError = _resourceManager.GetString("HotfixFailedToStartOMNetwork");
                    this.LastInstallationError = "Hotfix failed to start OMNetworkService Windows Service.";
                    this.ErrorCode = InstallPackageErrorCode.LegacyHotfix_Failed_To_Start_OMNetworkService;
                    break;
                case (int)EHotfixExitCode.FailedToPatchDll:
                    this.FriendlyError = _resourceManager.GetString("HotfixFailedToCopyDll");
                    this.LastInstallationError = "Hotfix failed to copy dll.";
                    this.ErrorCode = InstallPackageErrorCode.LegacyHotfix_Failed_To_Copy_Hotfix;
                    break;
                case (int)EHotfixExitCode.FailedToUpgradeDatabase:
                    this.FriendlyError = _resourceManager.GetString("HotfixFailedToUpdateDatabase");
                    this.LastInstallationError = "Hotfix failed to update MWData database.";
                    this.ErrorCode = InstallPackageErrorCode.LegacyHotfix_Failed_To_Update_Database;
                    break;
                case (int)EHotfixExitCode.FailedToUpdateMWExpertSystemConfigurationFile:
                    this.FriendlyError = _resourceManager.GetString("HotfixFailedToUpdateConfigFile");
                    this.LastInstallationError = "Hotfix failed to update MWExpertSystem.exe.config file.";
                    this.ErrorCode = InstallPackageErrorCode.LegacyHotfix_Failed_To_Update_Config_File;
                    break;
                case (int)EHotfixExitCode.UnexpectedError:
                    this.FriendlyError = _resourceManager.GetString("HotfixUnexpectedError");
                    this.LastInstallationError = "Unexpected error occurred in hotfix installation.";
                    this.ErrorCode = InstallPackageErrorCode.LegacyHotfix_Unexpected_Error;
                    break;
                default:
                    return;
            }
        }
        String Get_OML_LogFileName()
        {
            String strFileDir = SetupLog.GetLanritorSetupLogFileDir();
            strFileDir = Path.Combine(strFileDir, "LANRITOR_OML_MSI" + VersioningControl.GetCurrentRunningAssemblyFileVersion() + ".log");
            return strFileDir;
        }
        /// <summary>
        /// Built the same way as the Device Manager name but with a different prefix, so the two
        /// products' MSI logs go to different files.
        /// </summary>
        String Get_OM_LogFileName()
        {
            String strFileDir = SetupLog.GetLanritorSetupLogFileDir();
            strFileDir = Path.Combine(strFileDir, "LANRITOR_OM_MSI" + VersioningControl.GetCurrentRunningAssemblyFileVersion() + ".log");
            return strFileDir;
        }

        /// <summary>
        /// Returns true when the existing customer GUID matches the one from the settings or is
        /// missing. Returns false when it differs or when any read or parse fails.
        /// </summary>
        bool IsTheSameCustomerGuid()
        {
            bool bRet = true;
            try
            {
                string strGuid = _MWSettingProvider.GetValue(MWSettingEntryString.CustomerGuid);

                SetupLog.Info("Current CustomerGuid " + strGuid);

                this.InitOMSQLConnection();
                // A missing CustomerGuid in the existing database counts as the same customer. A
                // read error or malformed GUID counts as a different one.
                string strCustomerGuid = OMCommonDataProvider.GetValueFromMWConfig(MWSettingEntryString.CustomerGuid);
                if (strCustomerGuid == null)
                {
                    SetupLog.Info("Could not find existing CustomerGuid.");
                    bRet = true;
                }
                else if ((new Guid(strGuid)).Equals(new Guid(strCustomerGuid)))
                {
                    SetupLog.Info("Existing CustomerGuid " + strCustomerGuid);
                    bRet = true;
                }
                else
                {
                    SetupLog.Info("Existing CustomerGuid " + strCustomerGuid);
                    bRet = false;
                }
            }
            catch (Exception e)
            {
                SetupLog.Warn("IsTheSameCustomerGuid() exception: " + e.ToString());
                bRet = false;
            }

            return bRet;
        }
        /// <summary>
        /// Starts shutdown.exe and returns without waiting. A failure to start it is only logged.
        /// </summary>
        public static void RebootMachine()
        {
            try
            {
                SetupLog.Info("Rebooting machine...");
                ProcessStartInfo pInfo = new ProcessStartInfo();
                pInfo.FileName = "shutdown.exe";
                pInfo.CreateNoWindow = true;
                // Forces an immediate restart and closes applications without prompting.
                pInfo.Arguments = @"/r /f /t 0";
                pInfo.UseShellExecute = true;
                pInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process cProcess = new Process();
                cProcess.StartInfo = pInfo;
                cProcess.Start();
            }
            catch (System.Exception ex)
            {
                SetupLog.Info("RebootMachine() Exception: " + ex.ToString());
            }
        }
        /// <summary>
        /// The connection string is resolved once and cached, but the shared SQL helper instance is
        /// set again on every call. That makes this method safe to call before each database step.
        /// </summary>
        public void InitOMSQLConnection()
        {
            // Device Manager uses SQL CE. Onsite Manager uses SQL Server and also waits for its
            // SQL Express instance.
            if (OMHelpers.IsOML())
            {
                // GetOMConnectionString gets true for the Device Manager and false for Onsite
                // Manager. HandleOMMsiSilentUpgrade also calls it with false, for its upgrade.
                if (String.IsNullOrEmpty(this._strConnectionString))
                {
                    this._strConnectionString = ConfigurationHelper.GetOMConnectionString(true);
                }
                SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(_strConnectionString, DatabaseType.SqlCe);
            }
            else
            {
                if (String.IsNullOrEmpty(this._strConnectionString))
                {
                    this._strConnectionString = ConfigurationHelper.GetOMConnectionString(false);
                }
                SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(_strConnectionString, DatabaseType.Sql2005);

                // wait for the LPIMWOMEXPRESS service to start
                int nCount = 0;
                bool bIsServiceOK = Midalin.MW.Install.Business.SetupHelper.IsWindowServiceRunning("MSSQL$LPIMWOMEXPRESS");
                // Polls up to 15 more times, 8 seconds apart, so the wait for the database service
                // is capped at about 120 seconds (15 × 8000 ms). The loop ends early once the
                // service reports running. If the service never starts, the method still returns
                // normally and the first database call is left to fail.
                while (!bIsServiceOK && nCount++ < 15)
                {
                    SetupLog.Info("InitOMSQLConnection() info: waiting for LPIMWOMEXPRESS service started. Loop number = " + nCount.ToString());
                    System.Threading.Thread.Sleep(8000);
                    bIsServiceOK = Midalin.MW.Install.Business.SetupHelper.IsWindowServiceRunning("MSSQL$LPIMWOMEXPRESS");
                }
            }
        }

        private String GetPackageVersionFromMWVersionFile()
        {
            // Prefers the version in the shared AssemblyInfo file next to the executable and falls
            // back to the running assembly's file version. Any error returns an empty string,
            // which disables the same-version check.
            String strPackageVersion = "";
            try
            {
                // The file is looked for in a Properties folder under the directory that
                // Utils.GetCurrentDir returns.
                string strFileName = Path.Combine(Utils.GetCurrentDir(), "Properties");
                strFileName = Path.Combine(strFileName, "AssemblyInfoShared.cs");
                if (System.IO.File.Exists(strFileName))
                {
                    strPackageVersion = this.GetFileVersionFromAssemblyInfoFile(strFileName);
                }
                else
                {
                    // Without the file, this program's own file version is used as the package
                    // version.
                    strPackageVersion = VersioningControl.GetCurrentRunningAssemblyFileVersion().ToString();
                    SetupLog.Warn("File does not exist " + strFileName);
                }
            }
            catch (Exception exp)
            {
                SetupLog.Warn("Failed to get file version. " + Environment.NewLine + exp.ToString());
                strPackageVersion = "";
            }

            return strPackageVersion;
        }
        /// <summary>
        /// Reads the AssemblyFileVersion attribute from a source file and returns it in
        /// System.Version form. Any failure throws to the caller.
        /// </summary>
        private String GetFileVersionFromAssemblyInfoFile(String strAssemblyFilePath)
        {
            //File attribute: Read-only
            System.IO.File.SetAttributes(strAssemblyFilePath, System.IO.FileAttributes.Normal);

            // The attributes were reset to Normal first, clearing read-only and any others. The
            // reader is closed by hand right after the read.
            System.IO.StreamReader stmrdrResource = new System.IO.StreamReader(strAssemblyFilePath);
            string strContents = stmrdrResource.ReadToEnd();
            stmrdrResource.Close();

            string pattern = @"\[assembly:\sAssemblyFileVersion\(""([0-9]+\.[0-9]+\.[0-9]+\.[0-9]+)""\)\]";
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.None);

            System.Text.RegularExpressions.Match match = reg.Match(strContents);

            string strFileVersion = match.Value;
            // Takes the text after the last '(' and trims the quotes and brackets, leaving for
            // example 1.2.3.4.
            strFileVersion = strFileVersion.Substring(strFileVersion.LastIndexOf("(") + 1);
            strFileVersion = strFileVersion.Trim(new Char[] { '\"', ')', ']' });

            System.Version version = new System.Version(strFileVersion);

            return version.ToString();
        }

        /// <summary>
        /// Removes the value only if it exists. A missing key or value does nothing, and errors are
        /// only logged.
        /// </summary>
        private void DeleteOMUpgradeIsLaunchedByMWInstallManagerKey()
        {
            try
            {
                const String strOMInstallRegKey = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";
                // The key path goes through the 64-bit redirection helper before it is opened.
                RegistryKey subKey = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(strOMInstallRegKey), true);
                if (subKey != null)
                {
                    Object keyValue = subKey.GetValue("OMUpgradeIsLaunchedByMWInstallManager");
                    if (keyValue != null)
                    {
                        subKey.DeleteValue("OMUpgradeIsLaunchedByMWInstallManager");
                        SetupLog.Info("Deleted OMUpgradeIsLaunchedByMWInstallManager key");
                    }
                    subKey.Close();
                }
            }
            catch (Exception e)
            {
                SetupLog.Warn("DeleteOMUpgradeIsLaunchedByMWInstallManagerKey() exception: " + e.ToString());
            }
        }
        /// <summary>
        /// Empties the folder that UnZipPackage and the redistributable step read from.
        /// </summary>
        private void CleanUnzipFolder()
        {
            string strOutFolder = Unzip.GetUnzipFolder();
            SetupHelper.CleanFolder(strOutFolder);
        }

        /// <summary>
        /// Starts the MWExpertSystem service, and for Onsite Manager also the OMNetworkService.
        /// Each failure is logged, and the second service is still tried when the first fails.
        /// </summary>
        public void StartWindowsServices()
        {
            bool bSuccess = true;
            try
            {
                string strOutError;
                if (SetupHelper.DoesWindowServiceExist(CommonConst.SerivceNameMWExpertSystem))
                {
                    bSuccess = SetupHelper.StartService(CommonConst.SerivceNameMWExpertSystem, out strOutError);
                    if (!bSuccess)
                    {
                        // A failure without error text is not logged.
                        if (!String.IsNullOrEmpty(strOutError))
                        {
                            SetupLog.Fatal(String.Format("One-click upgrade: Failed to start Windows Service {0}. Error: {1}", CommonConst.SerivceNameMWExpertSystem, strOutError));
                        }
                    }
                }
                else
                {
                    SetupLog.Fatal(String.Format("One-click upgrade: Windows Service {0} does not exist.", CommonConst.SerivceNameMWExpertSystem));
                }
                // The network service exists only for Onsite Manager. A missing MWExpertSystem
                // service is logged but not treated as fatal.
                if (!IsOML)
                {
                    if (SetupHelper.DoesWindowServiceExist(CommonConst.SerivceNameOMNetworkService))
                    {
                        bSuccess = SetupHelper.StartService(CommonConst.SerivceNameOMNetworkService, out strOutError);
                        if (!bSuccess)
                        {
                            if (!String.IsNullOrEmpty(strOutError))
                            {
                                SetupLog.Fatal(String.Format("One-click upgrade: Failed to start Windows Service {0}. Error: {1}", CommonConst.SerivceNameOMNetworkService, strOutError));
                            }
                        }
                    }
                    else
                    {
                        SetupLog.Fatal(String.Format("One-click upgrade: Windows Service {0} does not exist.", CommonConst.SerivceNameOMNetworkService));
                        bSuccess = false;
                    }
                }
            }
            catch (Exception e)
            {
                SetupLog.Warn("StartWindowsServices() exception: " + e.ToString());
                bSuccess = false;
            }
        }

        /// <summary>
        /// Re-registers an upgraded site using the URL and domain already configured, without
        /// rebooting, saving the URL or sending a separate install report.
        /// </summary>
        bool OneclickUpgradeRegisterOM()
        {
            RegisterOM cRegisterOM = new RegisterOM();
            // The URL and domain are read from the existing config at call time, not taken from
            // SCMessagingURL or VarDomainName.
            cRegisterOM.SCMessagingUrl = ConfigurationHelper.GetSCMessagingURLFromMWExpertSystemConfig();
            cRegisterOM.VarDomain = OMCommonDataProvider.GetValueFromMWConfig("VarDomainName");
            cRegisterOM.MWServiceUserName = "";
            cRegisterOM.MWServicePassword = "";
            cRegisterOM.NeedToSaveUrlToConfigFile = false;
            cRegisterOM.NeedToReboot = false;
            cRegisterOM.SendInstallationInfoToSC = false;

            SetupLog.Info(string.Format("OneclickUpgradeRegisterOM() - VarDomain = {0}", cRegisterOM.VarDomain));
            SetupLog.Info(string.Format("OneclickUpgradeRegisterOM() - SCMessagingUrl = {0}", cRegisterOM.SCMessagingUrl));

            return cRegisterOM.ReRegisterSite();
        }
        /// <summary>
        /// Runs after a successful Device Manager MSI upgrade. It copies the data file back,
        /// records the new version, configures certificates and adds the desktop run key. The out
        /// values of CopyBackMWDataSdfDatabase are not read here.
        /// </summary>
        public void PostDMUpgrade(PrepareUpgradeDM prepareUpgradeDM, String productVersionBeforeUpgrade)
        {
            string strOmrtFileName;
            String strOutErr;
            // The upgraded data file is copied back before the version info is written into it.
            prepareUpgradeDM.CopyBackMWDataSdfDatabase(out strOutErr, out strOmrtFileName);

            String strProductVersionAfterUpgrade = "";
            try
            {
                strProductVersionAfterUpgrade = Utils.GetInstalledOMProductVersion().ToString();
            }
            catch (Exception ex)
            {
                // Get OM product version from OM file version.
                SetupLog.Warn("GetInstalledOMProductVersion() error: " + ex.Message);
                // If the installed version cannot be read, this program's own file version is
                // recorded instead.
                strProductVersionAfterUpgrade = VersioningControl.GetCurrentRunningAssemblyFileVersion().ToString(); ;
            }

            // The version info is updated only when some version was obtained.
            if (!String.IsNullOrEmpty(strProductVersionAfterUpgrade))
            {
                UpgradeSQLCE.UpdateVersionInfo(strProductVersionAfterUpgrade);
            }

            // Handle SSL certs
            ConfigureCertificate.Configure(true, prepareUpgradeDM.ProductVersionBeforeUpgrade);

            // The desktop run key is added through the preparation object.
            prepareUpgradeDM.AddOMDesktopRunKey();
        }

        /// <summary>
        /// Reads the messaging URL. Only when it is the local default URL does it restore the two
        /// service config files from the backup and read the URL again. The out value is the URL
        /// found, or null when it is still the default or an exception occurred.
        /// </summary>
        public static void HandleOMUpgradeReboot(String backupDir, out String scMessagingUrl)
        {
            scMessagingUrl = string.Empty;
            try
            {
                // When the config already holds another URL, that URL is returned as is, and
                // InstallMsi adopts it.
                scMessagingUrl = ConfigurationHelper.GetSCMessagingURLFromMWExpertSystemConfig();
                // The localhost URL is treated as not yet configured after a reboot upgrade. The
                // services' config files are restored from the backup and the URL is read again.
                // If it is still localhost, null is returned so the caller keeps its current URL.
                if (scMessagingUrl.Equals("http://localhost/SCMessaging/ScWebServices.asmx", StringComparison.OrdinalIgnoreCase))
                {
                    SetupLog.Warn("Current SCMessaging URL is: " + scMessagingUrl + ". Updating it from backup folder...");
                    // The updater and both target config files are taken from the current
                    // directory, and the source files from the backup folder's bin.
                    String localDir = Midalin.MW.Install.Business.SetupHelper.GetCurrentDir();
                    // Get full path of MWConfigUpdater.exe
                    string strMWConfigUpdaterFullPath = Path.Combine(localDir, "MWConfigUpdater.exe");

                    string strUpdatedWithBKupFile = Path.Combine(localDir, "MWExpertSystem.exe.config");
                    string strUpdatedFromBKupFile = Path.Combine(backupDir, @"bin\MWExpertSystem.exe.config");
                    String strArgs = "\"" + strUpdatedFromBKupFile + "\" \"" + strUpdatedWithBKupFile + "\"";
                    SetupLog.Info("Launching process MWConfigUpdater with args: " + strArgs + " ...");
                    // The updater's exit code is not checked. Success is judged by reading the URL
                    // again below.
                    Midalin.MW.Install.Business.SetupHelper.StartHiddenPocess(strMWConfigUpdaterFullPath, strArgs, localDir);

                    strUpdatedWithBKupFile = Path.Combine(localDir, "OMNetworkService.exe.config");
                    strUpdatedFromBKupFile = Path.Combine(backupDir, @"bin\OMNetworkService.exe.config");
                    strArgs = "\"" + strUpdatedFromBKupFile + "\" \"" + strUpdatedWithBKupFile + "\"";
                    SetupLog.Info("Launching process MWConfigUpdater with args: " + strArgs + " ...");
                    Midalin.MW.Install.Business.SetupHelper.StartHiddenPocess(strMWConfigUpdaterFullPath, strArgs, localDir);

                    scMessagingUrl = ConfigurationHelper.GetSCMessagingURLFromMWExpertSystemConfig();
                    if (scMessagingUrl.Equals("http://localhost/SCMessaging/ScWebServices.asmx", StringComparison.OrdinalIgnoreCase))
                    {
                        SetupLog.Fatal("Invalid SCMessaging URL from backup folder - " + backupDir + ".");
                        scMessagingUrl = null;
                    }
                }
            }
            catch (Exception e)
            {
                SetupLog.Info(String.Format("HandleOMUpgradeReboot() exception: {0}", e));
                // InstallMsi treats null and empty the same way and keeps its current URL.
                scMessagingUrl = null;
            }
        }

    }
}
