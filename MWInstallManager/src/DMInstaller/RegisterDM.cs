using System;
using System.Data;
using LANRITOR.Common;
using LANRITOR.Common.OM;
using LANRITOR.Common.OMInstall;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Setup;
using LANRITOR.SetupWCFfProxy;
using Midalin.MW.OM.DataAccess;
using MWInstallManager.OMInstall;

namespace MWInstallManager.DMInstaller
{
    /// <summary>
    /// Registers an installed Device Manager with the Service Center through ConfigureOML: the site
    /// id, then RegisterAgent (or ReRegisterAgent) at the messaging URL of MWExpertSystem.exe.config,
    /// whose result RegisterOML stores in MWConfig (CustomerGuid, Registered).
    /// The Device Manager setup's verbs read their settings from MWSetting.xml beside the program,
    /// save its Service Center URLs to MWExpertSystem.exe.config and leave the outcome as the exit
    /// info (DmExitCode, DmExitError, DmErrorCode); the others read them from MWConfig and the
    /// config file, where the install or the image configuration stored them.
    /// </summary>
    public class RegisterDM
    {
        private const string ProductName = "Managed Workplace Device Manager";

        private readonly InstallMode _installMode;
        private string _varDomainName = "";

        public RegisterDM() : this(InstallMode.Normal)
        {
        }

        public RegisterDM(InstallMode installMode)
        {
            _installMode = installMode;
        }

        /// <summary>
        /// MWInstallManager.exe DMInstallerRegistration: the last step of the Device Manager setup.
        /// </summary>
        public static bool DMInstallerRegistration()
        {
            string error;
            bool registered = new RegisterDM().Register(new MWSettingXMLProvider(CommonConst.XmlFileNameMWSetting), false, true, out error);
            SaveRegistrationExitInfo(registered, error);
            return registered;
        }

        /// <summary>
        /// DMSilentConfigureForImage: the image configuration has written the settings to MWConfig.
        /// </summary>
        public static bool DMInstallerRegistration(InstallMode installMode)
        {
            string error;
            bool registered = new RegisterDM(installMode).Register(new MWSettingDBProvider(), false, false, out error);
            SaveRegistrationExitInfo(registered, error);
            return registered;
        }

        /// <summary>
        /// MWInstallManager.exe DMInstallerRegistrationWithReportError: the Device Manager setup
        /// failed with errorInfo ("OMA URI:Error Description"). The site is registered and the
        /// failure reported to the Service Center's install history; the exit info keeps the error.
        /// </summary>
        public static bool DMInstallerRegistration(string errorInfo, InstallPackageErrorCode errorCode)
        {
            RegisterDM registerDM = new RegisterDM();
            string error;
            bool registered = registerDM.Register(new MWSettingXMLProvider(CommonConst.XmlFileNameMWSetting), false, true, out error);
            bool reported = registerDM.ReportInstallError(errorInfo, errorCode);
            OMHelper.SaveExitInfoToRegstry("1", errorInfo, (int)errorCode);
            return registered && reported;
        }

        /// <summary>
        /// Registers the installed Device Manager from MWConfig: again (ReRegisterAgent) when the
        /// Service Center already registered it, else for the first time.
        /// </summary>
        public void SilentRegister()
        {
            string error;
            InitDMConnection();
            bool registered;
            bool.TryParse(OMCommonDataProvider.GetValueFromMWConfig("Registered"), out registered);
            if (!Register(new MWSettingDBProvider(), registered, false, out error))
            {
                SetupLog.Fatal("Device Manager silent registration failed. " + error);
            }
        }

        private bool Register(IMWSettingProvider settingProvider, bool isReRegister, bool saveSCUrl, out string error)
        {
            error = "";
            try
            {
                InitDMConnection();
                _varDomainName = settingProvider.GetValue(MWSettingEntryString.VarDomainName);
                ConfigureOML configureOML = new ConfigureOML(settingProvider);
                configureOML.RegistrationMode = _installMode;
                configureOML.SetOMGuid();
                return (!saveSCUrl || configureOML.SaveSCUrl(out error)) && configureOML.RegisterOML(out error, isReRegister);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                SetupLog.Fatal("RegisterDM exception: " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Sends the failed install's status (the setup's error and code) to the Service Center's
        /// install history.
        /// </summary>
        private bool ReportInstallError(string errorInfo, InstallPackageErrorCode errorCode)
        {
            try
            {
                Version version = Utils.GetInstalledOMProductVersion();
                string error;
                DataSet ds = ConfigurationHelper.GetInstallStatusDataSet(DataBaseUtil.GetSiteGUID(), Guid.Empty, version == null ? "" : version.ToString(),
                    OMInstallStatus.Failed, errorInfo, "", true, "", ProductName, out error, errorCode, _varDomainName);
                if (ds == null)
                {
                    SetupLog.Fatal("Could not build the install status to report: " + error);
                    return false;
                }

                SetupAdminProxy proxy = new SetupAdminProxy(ConfigurationHelper.GetSCMessagingURLFromMWExpertSystemConfig());
                bool saved = proxy.GetInstallerService().SaveOMInstallHistory(ds, out error);
                if (saved)
                {
                    SetupLog.Info(string.Format("Reported the Device Manager install error {0} to the Service Center.", errorCode));
                }
                else
                {
                    SetupLog.Fatal("The Service Center did not save the install error: " + error);
                }
                return saved;
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("ReportInstallError() exception: " + ex.ToString());
                return false;
            }
        }

        private static void SaveRegistrationExitInfo(bool registered, string error)
        {
            if (registered)
            {
                OMHelper.SaveExitInfoToRegstry("0", "Registration finished successfully.", (int)InstallPackageErrorCode.NewInstallSucceeded);
            }
            else
            {
                OMHelper.SaveExitInfoToRegstry("1", string.IsNullOrEmpty(error) ? "Failed to register with the Service Center." : error, (int)InstallPackageErrorCode.IsiteLocatorFailedToRegister);
            }
        }

        /// <summary>
        /// The Device Manager's MWData database (SQL Server Compact).
        /// </summary>
        private static void InitDMConnection()
        {
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(ConfigurationHelper.GetOMConnectionString(true), DatabaseType.SqlCe);
        }
    }
}
