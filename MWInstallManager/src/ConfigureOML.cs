/*
 * Reads install settings from an IMWSettingProvider and uses them to register this device's agent
 * with a Service Center or to configure a device silently for imaging. Each setting is read on
 * first access and kept in a private field. SetOMGuid fixes the agent identity that RegisterOML
 * sends, and RegisterOML calls it itself if no identity is set yet. RegisterOML builds a
 * DeviceManager record from the installed version, OS version, remoting port and settings, sends
 * it through a SetupAdminProxy, and stores the outcome in MW config as "Registered".
 * SilentConfigureForImage runs a fixed chain of validation, configuration, registration, process
 * launch, service start and hotfix install, and stops at the first step that fails.
 */
using Midalin.MW.Install.Business;
using Midalin.MW.OM.DataAccess;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Install;
using LANRITOR.Common;
using LANRITOR.Common.Configuration;
using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;
using LANRITOR.SetupWCFfProxy;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace MWInstallManager
{
    public class ConfigureOML
    {
        /// <summary>
        /// Source of every lazily loaded setting below; it is set only by the constructor.
        /// </summary>
        IMWSettingProvider _MWSettingProvider;

        /// <summary>
        /// Null means the setting has not been read yet; after the first read of IsUpgrade it
        /// always holds a value.
        /// </summary>
        private bool? _isUpgrade;
        /// <summary>
        /// An empty string means not loaded, so a setting that reads back empty is fetched again on
        /// every access.
        /// </summary>
        private string _strSCURL = "";
        private string _strSCMessagingURL = "";
        private string _strVarDomain = "";
        private bool? _isHosted;

        /// <summary>
        /// Defaults to Guid.Empty, which CustomerGuid treats as not yet loaded.
        /// </summary>
        private Guid _customerGuid;
        /// <summary>
        /// Agent identity resolved by SetOMGuid; Guid.Empty means it has not been resolved.
        /// </summary>
        private Guid _omGuid = Guid.Empty;
        public ConfigureOML(IMWSettingProvider mwSettingProvider)
        {
            _MWSettingProvider = mwSettingProvider;
        }

        /// <summary>
        /// Identity supplied by the caller; when it is non-empty, SetOMGuid adopts it instead of
        /// looking one up.
        /// </summary>
        public Guid OMGuid
        {
            get;
            set;
        }

        /// <summary>
        /// The install mode the registration reports to the Service Center.
        /// </summary>
        public InstallMode RegistrationMode
        {
            get;
            set;
        } = LANRITOR.Common.OMInstall.InstallMode.Normal;

        /// <summary>
        /// True only when the InstallType setting, trimmed and upper-cased, equals "UPGRADE", so "
        /// upgrade " gives true and any other value gives false.
        /// </summary>
        private bool? IsUpgrade
        {
            get
            {
                if (!_isUpgrade.HasValue)
                {
                    string sVal = _MWSettingProvider.GetValue(MWSettingEntryString.InstallType);
                    if (sVal.Trim().ToUpper() == "UPGRADE")
                    {
                        _isUpgrade = true;
                    }
                    else
                    {
                        _isUpgrade = false;
                    }
                }

                return _isUpgrade;
            }
        }

        public string SCURL
        {
            get
            {
                if (string.IsNullOrEmpty(_strSCURL))
                {
                    _strSCURL = _MWSettingProvider.GetValue(MWSettingEntryString.SCURL);
                }
                return _strSCURL;
            }
        }


        private string SCMessagingURL
        {
            get
            {
                if (string.IsNullOrEmpty(_strSCMessagingURL))
                {
                    _strSCMessagingURL = _MWSettingProvider.GetValue(MWSettingEntryString.SCMessagingURL);
                }
                return _strSCMessagingURL;
            }
        }

        private string VarDomainName
        {
            get
            {
                if (string.IsNullOrEmpty(_strVarDomain))
                {
                    _strVarDomain = _MWSettingProvider.GetValue(MWSettingEntryString.VarDomainName);
                }
                return _strVarDomain;
            }
        }

        /// <summary>
        /// Only a trimmed value of exactly "0" gives false; any other value, such as "false" or "",
        /// gives true.
        /// </summary>
        private bool? IsHosted
        {
            get
            {
                if (!_isHosted.HasValue)
                {
                    string sVal = _MWSettingProvider.GetValue(MWSettingEntryString.HostedInstall);
                    if (sVal.Trim() == "0")
                    {
                        _isHosted = false;
                    }
                    else
                    {
                        _isHosted = true;
                    }
                }

                return _isHosted;
            }
        }

        /// <summary>
        /// The stored text is parsed by the Guid constructor, which throws FormatException if the
        /// text is not in a GUID format.
        /// </summary>
        private Guid CustomerGuid
        {
            get
            {
                if (_customerGuid.CompareTo(Guid.Empty) == 0)
                {
                    _customerGuid = new Guid(_MWSettingProvider.GetValue(MWSettingEntryString.CustomerGuid));
                }
                return _customerGuid;
            }
        }

        /// <summary>
        /// Acts only while _omGuid is empty, so later calls keep the first result. The order of
        /// precedence is the explicit OMGuid, then the site GUID from the database, then a newly
        /// generated installation ID. Only the explicit-OMGuid branch writes the ID through
        /// SetInstallationID.
        /// </summary>
        public void SetOMGuid()
        {
            if (_omGuid.CompareTo(Guid.Empty) == 0)
            {
                if (OMGuid == Guid.Empty)
                {
                    _omGuid = DataBaseUtil.GetSiteGUID();
                    if (_omGuid.CompareTo(Guid.Empty) == 0)
                    {
                        // Neither the caller nor the database supplied an identity, so a new
                        // installation ID is created and returned into _omGuid.
                        ConfigurationHelper.SetNewInstallationID(out _omGuid);
                    }
                }
                else
                {
                    _omGuid = OMGuid;
                    ConfigurationHelper.SetInstallationID(_omGuid);
                }
            }
        }

        /// <summary>
        /// Saves the messaging URL first and the SCURL only if that succeeds. strOutError therefore
        /// holds the error of the last save attempted.
        /// </summary>
        public bool SaveSCUrl(out string strOutError)
        {
            bool bRet = true;
            bRet = ConfigurationHelper.SaveSCMessagingURLToMWExpertSystemConfig(SCMessagingURL, out strOutError);
            if (bRet)
            {
                bRet = ConfigurationHelper.SaveSCURLToMWExpertSystemConfig(SCURL, out strOutError);
            }
            return bRet;
        }

        /// <summary>
        /// Starts from Workstation, so if IsWorkStation throws, the exception is logged and
        /// Workstation is returned.
        /// </summary>
        public OMLType GetDeviceOsType()
        {
            OMLType OsType = LANRITOR.Common.OMInstall.OMLType.Workstation;
            try
            {
                string errorMsg = "";
                if (Midalin.MW.OM.Business.Common.OMEnvironment.IsWorkStation(out errorMsg))
                {
                    OsType = LANRITOR.Common.OMInstall.OMLType.Workstation;
                }
                else
                {
                    OsType = LANRITOR.Common.OMInstall.OMLType.Server;
                }

                // A message from the check is logged even when the check returned a result.
                if (errorMsg.Length > 0)
                {
                    SetupLog.Warn(errorMsg);
                }
            }
            catch (Exception ex)
            {
                LANRITOR.Setup.SetupLog.Warn("GetDeviceOsType() exception: " + ex.ToString());
            }
            return OsType;
        }


        /// <summary>
        /// Returns false when the version cannot be read, when the call fails or throws, or when
        /// the Service Center rejects the record. isReRegister selects ReRegisterAgent instead of
        /// RegisterAgent.
        /// </summary>
        public bool RegisterOML(out string strOutError, bool isReRegister)
        {
            bool bRet = true;
            strOutError = "";
            try
            {
                //version
                Version ver = null;
                try
                {
                     ver = LANRITOR.Common.Utils.GetInstalledOMProductVersion();
                    SetupLog.Info("Current Managed Workplace Device Manager Version: " + ver.ToString());

                }
                catch(Exception ex)
                {
                    // A version failure skips the whole registration block below, so no request is
                    // sent and "Registered" is not written.
                    bRet = false;
                    SetupLog.Warn("GetCurrentVersion() Exception:" + Environment.NewLine + ex.ToString());
                }

                //OS version
                string osVersion = string.Empty;
                try
                {
                    osVersion = Environment.OSVersion.Version.ToString();
                    SetupLog.Info("OS Version: " + osVersion);
                }
                catch (Exception ex)
                {
                    SetupLog.Warn("OS Version() Exception:" + Environment.NewLine + ex.ToString());
                }

                Configurator mwConfigurator = new Configurator();
                string strMwexpertsystemport = mwConfigurator.GetKey("MW/General", "RemotingPort");
                // A missing port becomes 0; a non-numeric value makes Convert.ToInt32 throw, and
                // the outer catch handles it.
                int mwexpertsystemport = string.IsNullOrEmpty(strMwexpertsystemport) ? 0 : Convert.ToInt32(strMwexpertsystemport);
                // Resolves the identity here when the caller did not call SetOMGuid first, so
                // AgentGuid is never sent before resolution is attempted.
                if (_omGuid == Guid.Empty)
                {
                    SetOMGuid();
                }

                if (bRet)
                {
                    // ServicePointManager is process-wide, so this callback also applies to every
                    // later HTTPS call in the process.
                    ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ConfigurationHelper.ValidateServerCertificate);

                    //Register OM Instance
                    try
                    {
                        // The registration endpoint is the messaging URL in the MW/Primary section
                        // of the expert-system config, not the SCURL setting.
                        string sCURL = mwConfigurator.GetKey("MW/Primary", "ServiceCenterURL");
                        // Replaces the shared static proxy, so later users of
                        // AdminProxy.CurrentAdminProxy reach this endpoint.
                        AdminProxy.CurrentAdminProxy = new SetupAdminProxy(sCURL);
                        IOMInstallerServiceV6 serviceProxy = AdminProxy.CurrentAdminProxy.GetInstallerService();

                        OMLType minstall = GetDeviceOsType();
                        LANRITOR.Business.Administration.Common.Install.DeviceManager reg = new LANRITOR.Business.Administration.Common.Install.DeviceManager
                        {
                            AgentGuid = _omGuid,
                            CustomerGuid = CustomerGuid,
                            MWExpertSystemPort = mwexpertsystemport,
                            OMLType = minstall,
                            OSVersion = osVersion,
                            TimeOnAgent = DateTime.UtcNow,
                            VarCode = VarDomainName,
                            Version = ver.ToString(),
                            InstallMode = RegistrationMode
                        };

                        SCRegistrationResponse serverResponse = null;

                        if (isReRegister)
                            serverResponse = serviceProxy.ReRegisterAgent(reg);
                        else
                            serverResponse = serviceProxy.RegisterAgent(reg);

                        if (!serverResponse.Success)
                        {
                            bRet = false;

                            string errorDetails = String.Empty;
                            // Messages are joined with no separator; "A" and "B" become "AB".
                            foreach (string errorMessage in serverResponse.ErrorMessages)
                            {
                                errorDetails += errorMessage;
                            }

                            strOutError = errorDetails;

                            if (isReRegister)
                                SetupLog.Fatal("Unable to register with the Service Center - DeviceManager.ReRegisterAgent() response ErrorMessage: " + errorDetails);
                            else
                                SetupLog.Fatal("Unable to register with the Service Center - DeviceManager.RegisterAgent() response ErrorMessage: " + errorDetails);
                        }

                    }
                    catch (Exception ex)
                    {
                        bRet = false;

                        if (isReRegister)
                            SetupLog.Fatal("Unable to register with the Service Center - DeviceManager.ReRegisterAgent() Exception: " + ex.ToString());
                        else
                            SetupLog.Fatal("Unable to register with the Service Center - DeviceManager.RegisterAgent() Exception: " + ex.ToString());
                    }

                    // Runs after the inner catch, so the customer GUID and the result are written
                    // whether registration succeeded or failed. bRet.ToString() gives "True",
                    // which ToLower turns into "true".
                    ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.CustomerGuid, CustomerGuid.ToString());
                    ConfigurationHelper.UpdateMWConfig("Registered", bRet.ToString().ToLower());
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                SetupLog.Fatal("Error occurred while trying to register Device Manager Agent: " + ex.ToString());
            }

            return bRet;
        }

        /// <summary>
        /// A new installation ID is generated on every call. The registry and MW config must be
        /// written before registration, and the desktop is launched before the service starts. Any
        /// exception is logged and returns false.
        /// </summary>
        public bool SilentConfigureForImage()
        {
            var installationId = Guid.NewGuid();
            try
            {
                // Validation calls the Service Center, so a network failure here ends up in the
                // catch below.
                if (!ValidateDMConfiguration())
                {
                    return false;
                }

                SaveInstallationIdToRegistry(installationId);

                // IsHosted always has a value once read, so .Value cannot fail here.
                ConfigureMwConfig(installationId, CustomerGuid, SCMessagingURL, SCURL, IsHosted.Value, VarDomainName);

                // Writes the keys that RegisterOML later reads, including the messaging URL under
                // MW/Primary ServiceCenterURL.
                ConfigureMWExpertSystemConfigFile(SCMessagingURL, SCURL);

                // Registers through the separate installer routine in Silent mode instead of
                // through RegisterOML.
                bool success = MWInstallManager.DMInstaller.RegisterDM.DMInstallerRegistration(LANRITOR.Common.OMInstall.InstallMode.Silent);
                if (!success)
                {
                    return false;
                }

                LaunchOMDesktopNoWait();

                success = StartMWExpertSystem();
                if (!success)
                {
                    return false;
                }

                success = MWInstallManager.DMInstaller.HandleDMHotfix.InstallHotfix();
                if (!success)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal(string.Format("Unexpected exception configuring Device Manager. Exception={0}", ex));
                return false;
            }

            return true;
        }

        /// <summary>
        /// The key path is adjusted by RegistryRedirectionFor64bitMode before the write.
        /// </summary>
        private void SaveInstallationIdToRegistry(Guid installationId)
        {
            SetupHelper.WriteRegistryValue(Utils.RegistryRedirectionFor64bitMode("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager\\Install"), "InstallationID", installationId.ToString());
        }

        /// <summary>
        /// The data-access instance is pointed at the SQL CE connection string before the six
        /// settings are written.
        /// </summary>
        private void ConfigureMwConfig(Guid installationId, Guid customerGuid, string scMessagingUrl, string scUrl, bool isHostedInstall, string varDomainName)
        {
            var connectionString = ConfigurationHelper.GetOMConnectionString(true);
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(connectionString, LANRITOR.DataAccess.Sql.DatabaseType.SqlCe);

            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.InstallationID, installationId.ToString());
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.CustomerGuid, customerGuid.ToString());
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.SCMessagingURL, scMessagingUrl);
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.SCURL, scUrl);
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.HostedInstall, isHostedInstall.ToString());
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.VarDomainName, varDomainName);
        }

        /// <summary>
        /// Both the data server and the primary name are set to this machine's name.
        /// </summary>
        private void ConfigureMWExpertSystemConfigFile(string scMessagingUrl, string scUrl)
        {
            Configurator mwConfigurator = new Configurator();
            mwConfigurator.SetKey("MW/Primary", "DataServerName", Environment.MachineName);
            mwConfigurator.SetKey("MW/Primary", "ServiceCenterURL", scMessagingUrl);
            mwConfigurator.SetKey("MW/Primary", "AutoUpdateURL", scUrl);
            mwConfigurator.SetKey("MW/General", "PrimaryName", Environment.MachineName);

        }

        /// <summary>
        /// Builds the path from the registry install Path plus bin\OMDesktop.exe and starts it
        /// hidden without waiting. Disposing the Process object releases its handle but leaves the
        /// child process running.
        /// </summary>
        public void LaunchOMDesktopNoWait()
        {
            string omPath = SetupHelper.ReadRegistryValue(Utils.RegistryRedirectionFor64bitMode("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager\\Install"), "Path");
            string omDesktopFile = Path.Combine(omPath, @"bin\OMDesktop.exe");

            SetupLog.Info("Starting " + omDesktopFile + " with no wait.");

            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = omDesktopFile,
                Arguments = "",
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true
            };

            using (Process proc = new Process
            {
                StartInfo = startInfo
            })
            {
                proc.Start();
            }
        }

        /// <summary>
        /// Returns false and logs the service helper's error message as fatal when the start fails.
        /// </summary>
        private bool StartMWExpertSystem()
        {
            string errorMessage;
            var success = SetupHelper.StartService("MWExpertSystem", out errorMessage);
            if (!success)
            {
                SetupLog.Fatal(errorMessage);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: install path, messaging URL, SCURL,
        /// domain name, and finally a server-side check of the domain name.
        /// </summary>
        private bool ValidateDMConfiguration()
        {
            var installPath = SetupHelper.ReadRegistryValue(Utils.RegistryRedirectionFor64bitMode("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager\\Install"), "Path");
            if (string.IsNullOrEmpty(installPath))
            {
                SetupLog.Fatal("Device Manager installation path not found in the registry.");
                return false;
            }

            if (string.IsNullOrEmpty(SCMessagingURL))
            {
                SetupLog.Fatal("SCMessagingURL not configured in the DMConfigureSettings.xml file.");
                return false;
            }

            if (!IsValidUrl(SCMessagingURL))
            {
                SetupLog.Fatal($"Invalid SCMessagingURL \"{SCMessagingURL}\" configured in the DMConfigureSettings.xml.");
                return false;
            }

            if (string.IsNullOrEmpty(SCURL))
            {
                SetupLog.Fatal("SCURL not configured in the DMConfigureSettings.xml file.");
                return false;
            }

            if (!IsValidUrl(SCURL))
            {
                SetupLog.Fatal($"Invalid SCURL \"{SCURL}\" configured in the DMConfigureSettings.xml.");
                return false;
            }

            if (string.IsNullOrEmpty(VarDomainName))
            {
                SetupLog.Fatal("VarDomainName not configured in the DMConfigureSettings.xml file.");
                return false;
            }

            // This is a live call to the Service Center at the messaging URL, and any exception it
            // throws goes up to the caller.
            var setupAdminProxy = new SetupAdminProxy(SCMessagingURL);
            var isVarDomainNameValid = setupAdminProxy.GetInstallerService().IsVarDomainNameValid(VarDomainName);
            if (!isVarDomainNameValid)
            {
                SetupLog.Fatal($"Invalid VarDomainName \"{VarDomainName}\" configured in the DMConfigureSettings.xml.");
                return false;
            }

            return true;
        }

        private bool IsValidUrl(string url)
        {
            Uri uriResult;
            bool result = Uri.TryCreate(url, UriKind.Absolute, out uriResult)
                          && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);

            return result;
        }
    }
}
