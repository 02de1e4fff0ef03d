/*
 * Registers this machine's OM installation with SC through the installer service proxy, then
 * prepares local services, registry values and config settings around that registration. Register
 * is the entry point. It makes sure a site GUID and both Windows services exist, can write the SC
 * URLs into the MWExpertSystem config file, and then chooses first-time registration
 * (RegisterEmptyOMSite) or re-registration (ReRegisterSite) from the "Registered" config value.
 * Both paths write their outcome back to "Registered" in a finally block, and on success run
 * RaiseRegistrationSucceededEvent and the Expect-100-Continue check. Failures are logged and
 * collected in LastError instead of thrown. Several methods reset the process-wide
 * ServicePointManager certificate callback before calling SC.
 */
using System;
using System.Text;


using System.Data;
using System.Net;
using Midalin.MW.OM.DataAccess;
using LANRITOR.Common;
using LANRITOR.Common.Configuration;
using LANRITOR.Business.Administration.Common.Install;
using LANRITOR.SetupWCFfProxy;
using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;
using MWInstallManager.WebReference.SCCommunication;
using System.Web.Services.Protocols;
using Midalin.MW.OM.Business.Common;
using Midalin.MW.OM.Business.Common.SCCommunication;
using SCRegistrationResponse = LANRITOR.Common.OMInstall.SCRegistrationResponse;
using SetupHelper = Midalin.MW.Install.Business.SetupHelper;



namespace MWInstallManager.OMInstall
{
    /// <summary>
    /// Callers set the public properties (URLs, VarDomain, service account, flags) before calling
    /// Register or SilentRegisterOMWithHandleOMService, because the registration methods read them
    /// directly.
    /// </summary>
    public class RegisterOM
    {
        /// <summary>
        /// Inserted into the IDS_FailedToRegister and IDS_FailedToRegisterWithError resource
        /// messages and passed as the title to the install status data set.
        /// </summary>
        private const string SoftwareTitle = "Sample Monitoring 2024.1 - Onsite Manager";
        /// <summary>
        /// Register and ReRegisterSite check whether the services exist using CommonConst names,
        /// while every stop and start call in this class uses these two constants.
        /// </summary>
        private const string ServiceNameMWExpertSystem = "MWExpertSystem";
        private const string ServiceNameOMNetworkService = "OMNetworkService";
        /// <summary>
        /// ReRegisterSite takes the presence of this key under HKLM, opened through
        /// Utils.RegistryRedirectionFor64bitMode, as the sign that OM was installed.
        /// </summary>
        private const string OnsiteManagerRegPath = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager";
        /// <summary>
        /// Holds the MachineGuid and ObjectName values, plus the reboot bookkeeping values that
        /// HandleRebootPendingKey reads and deletes.
        /// </summary>
        private const string OnsiteManagerInstallRegPath = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";
        private const string RegValueMachineGuid = "MachineGuid";
        private const string RegValueObjectName = "ObjectName";
        /// <summary>
        /// Used both as the RunOnce value name and as the command-line argument that the RunOnce
        /// entry passes to MWInstallManager.exe.
        /// </summary>
        private const string RunOnceValueOMNewInstallAfterReboot = "OMNewInstallAfterReboot";

        /// <summary>
        /// ReRegisterSite overwrites this from the SC response before
        /// RaiseRegistrationSucceededEvent stores it in config as HostedInstall.
        /// </summary>
        private bool isHosted = false;
        private MWInstallResourceManager _resourceManager;
        /// <summary>
        /// Replaced with a newly built client on every read of SCWebService, so no client state
        /// carries over between calls.
        /// </summary>
        private ScWebServicesWse scWebService;
        /// <summary>
        /// Filled by the first read of UseGlobalSettings and reused afterwards, so GetSCInfo is
        /// called at most once per instance.
        /// </summary>
        private SCInfo scInfo;
        /// <summary>
        /// Starts true and is only ever set to false, so once the host check in UseGlobalSettings
        /// fails, the property stays false for this instance.
        /// </summary>
        private bool bUseGlobalSettings = true;

        public RegisterOM()
        {
            // Runs in the constructor, so it precedes every call below that reads the site GUID or
            // config values from the database.
            ConfigureOM.InitConnectionString(false);
            _resourceManager = new MWInstallResourceManager();
            // Starting empty lets Register's join pattern add a newline only between messages,
            // never before the first one.
            LastError = "";
        }
#region Public Properties
        /// <summary>
        /// Read only when the database has no site GUID yet. It must parse as a Guid, because
        /// Register does not catch the FormatException that new Guid throws.
        /// </summary>
        public string CustomerGuid { get; set; }
        public bool IsHosted { get { return isHosted; } set { isHosted = value; } }

        private bool sendInstallationInfoToSC = true;
        public bool SendInstallationInfoToSC { get { return sendInstallationInfoToSC; } set { sendInstallationInfoToSC = value; } }
        /// <summary>
        /// Sent to SC as the OnsiteManager's VarCode and stored in config as VarDomainName after a
        /// successful registration.
        /// </summary>
        public string VarDomain { get; set; }
        /// <summary>
        /// Endpoint for the installer service proxy and the Expect-100-Continue probe, and the URL
        /// whose host UseGlobalSettings compares. It must be an absolute URI or the Uri constructor
        /// throws.
        /// </summary>
        public string SCMessagingUrl { get; set; }
        /// <summary>
        /// Used only by the config-file save in Register. SCWebService reads its URL from the
        /// ServiceCenterURL config key instead.
        /// </summary>
        public string SCUrl { get; set; }
        /// <summary>
        /// These credentials go into the settings posted to SC and, when the user name is not
        /// empty, into the ObjectName registry value.
        /// </summary>
        public string MWServiceUserName { get; set; }
        public string MWServicePassword { get; set; }
        /// <summary>
        /// SendInstallInfoToSC reads this to report a success that needs a reboot, unless
        /// HandleRebootPendingKey finds the reboot has already happened.
        /// </summary>
        public bool NeedToReboot { get; set; } // either needed by new install or new domain join
        /// <summary>
        /// Makes Register save SCUrl and SCMessagingUrl to the config file, and makes
        /// SilentRegisterOMWithHandleOMService restart both services.
        /// </summary>
        public bool NeedToSaveUrlToConfigFile { get; set; }
        public bool NeedToRestartService { get; set; }
        /// <summary>
        /// Register adds messages with newline separators, while some other methods assign to it
        /// outright, so its content depends on which methods ran last.
        /// </summary>
        public string LastError { get; set; }
        public ServiceAccountValidationStatus AccountStatus { get; set; }

#endregion

        #region Public Methods

        // Returns true if the OM site is successfully registered, otherwise, this method will return false.
        public bool Register(out bool serviceOK)
        {
            // The URL-save step below only adds to LastError. bRet is reassigned by whichever
            // registration call runs, so the value Register returns reflects registration alone.
            bool bRet = true;
            serviceOK = true;
            // An empty GUID means no site exists yet. A new installation ID is generated, or the
            // caller's CustomerGuid is stored as the installation ID.
            Guid siteGuid = DataBaseUtil.GetSiteGUID();
            if (siteGuid.CompareTo(Guid.Empty) == 0)
            {
                if (string.IsNullOrEmpty(CustomerGuid))
                {
                    // Generates a new installation ID, stores it, and returns it through the out
                    // parameter for the log line below.
                    ConfigurationHelper.SetNewInstallationID(out siteGuid);
                }
                else
                {
                    // A malformed CustomerGuid throws here, before any service or registration
                    // work is done.
                    siteGuid = new Guid(CustomerGuid);
                    ConfigurationHelper.SetInstallationID(siteGuid);
                }
            }

            // Check if the Windows services exist, if NOT, re-install them
            if (!SetupHelper.DoesWindowServiceExist(CommonConst.SerivceNameMWExpertSystem))
            {
                // A service can be missing, for example after a partial install. Reinstalling it
                // here lets the start calls at the end of Register succeed.
                SetupLog.Warn("RegisterOM - Register() reinstalling Onsite Manager Windows Service " + CommonConst.SerivceNameMWExpertSystem + ".");
                SetupHelper.InstallMWExpertSystemService();
            }

            if (!SetupHelper.DoesWindowServiceExist(CommonConst.SerivceNameOMNetworkService))
            {
                SetupLog.Warn("RegisterOM - Register() reinstalling Onsite Manager Windows Service " + CommonConst.SerivceNameOMNetworkService + ".");
                SetupHelper.InstallOMNetworkService();
            }

            // Only when the flag is set. Otherwise bRet stays true and no URL error is reported.
            if (NeedToSaveUrlToConfigFile)
            {
                bRet = SaveUrlsToMWExpertSystemConfigFile(SCMessagingUrl, SCUrl);
            }

            if (!bRet)
            {
                // The format call has no arguments, so the resource string is used as it stands.
                LastError = string.Format(_resourceManager.GetString("IDS_FailedToSaveSCMessagingURL"));
                SetupLog.Fatal(LastError);
                SetupLog.Fatal("Failed to save " + this.SCMessagingUrl);
                SetupLog.Fatal("Failed to save " + this.SCUrl);
            }

            // IsRegistered reads the "Registered" value that both registration paths write in
            // their finally blocks. A failed first-time registration stores "false", so the next
            // run tries first-time registration again.
            if (!IsRegistered)
            {
                SetupLog.Info(string.Format("Register a new site {0}", siteGuid));
                bRet = RegisterEmptyOMSite();
            }
            else
            {
                SetupLog.Info(string.Format("Re-register site {0}", siteGuid));
                bRet = SilentRegisterOMWithHandleOMService();
            }

            if (!bRet)
            {
                // A newline is added only when LastError already has text. For example, a failed
                // URL save followed by a failed registration gives two lines.
                LastError += (string.IsNullOrEmpty(LastError))?"": Environment.NewLine;
                LastError += string.Format(_resourceManager.GetString("IDS_FailedToRegister"), SoftwareTitle);
                SetupLog.Fatal(LastError);
                // should not return since we should try to start all other service - and it may fail in some virtual machine image is set up
            }


            string strMessage;
            // Both services are started even when registration failed. Start failures are reported
            // through serviceOK and LastError, not through the return value.
            if (!SetupHelper.StartService(ServiceNameMWExpertSystem, out strMessage))
            {
                serviceOK = false;
                LastError += (string.IsNullOrEmpty(LastError)) ? "" : Environment.NewLine;
                LastError += string.Format(_resourceManager.GetString("IDS_UnableToStartService"), ServiceNameMWExpertSystem, strMessage);
                SetupLog.Fatal(LastError);
            }

            if (!SetupHelper.StartService(ServiceNameOMNetworkService, out strMessage))
            {
                serviceOK = false;
                LastError += (string.IsNullOrEmpty(LastError)) ? "" : Environment.NewLine;
                LastError += string.Format(_resourceManager.GetString("IDS_UnableToStartService"), ServiceNameOMNetworkService, strMessage);
                SetupLog.Fatal(LastError);
            }

            // The result of registration alone. Callers must check serviceOK separately to learn
            // about service start failures.
            return bRet;
        }
        /// <summary>
        /// Re-registers without Register's site GUID and URL-save preamble. It restarts the
        /// services only when a flag says settings changed.
        /// </summary>
        public bool SilentRegisterOMWithHandleOMService()
        {
            bool bRet = ReRegisterSite();
            // A service restart here still runs after a failed re-registration, and a failure of
            // either step makes the result false.
            if(this.NeedToRestartService || this.NeedToSaveUrlToConfigFile)
            {
                // ReStartOMServices is on the left of && so that short-circuit evaluation cannot
                // skip it when bRet is already false.
                bRet = ReStartOMServices() && bRet;
            }
            return bRet;
        }
        /// <summary>
        /// Stops both services, ignoring their stop results, then starts each one. A failed start
        /// adds a message asking the user to start that service manually, and makes the method
        /// return false.
        /// </summary>
        public bool ReStartOMServices()
        {
            bool bRet = true;
            string strMessage;
            // stop service
            SetupHelper.StopService(ServiceNameMWExpertSystem, out strMessage);
            // strMessage is overwritten by each call and never checked, so stop failures are
            // neither logged nor reported.
            SetupHelper.StopService(ServiceNameOMNetworkService, out strMessage);

            // start service
            // Although we try to start all other services in MWInstallManagerForm, but we need to set LastError here, since other caller may only check result but not result and last error. such as update_banr.cs and installonsitemanager.cs
            // this is not a fatal error. the customer can start the service by other way

            if (!SetupHelper.StartService(ServiceNameMWExpertSystem, out strMessage))
            {
                bRet = false;
                // Assigns instead of appending, so from here LastError holds only this method's
                // messages.
                LastError = string.Format(_resourceManager.GetString("IDS_UnableToStartService"), ServiceNameMWExpertSystem, strMessage);
                LastError += Environment.NewLine;
                LastError += string.Format(_resourceManager.GetString("IDS_PleaseStartServiceManually"), ServiceNameMWExpertSystem);
                SetupLog.Fatal(LastError);
            }

            if (!SetupHelper.StartService(ServiceNameOMNetworkService, out strMessage))
            {
                // A blank line separates the two service messages when both starts fail.
                if (!string.IsNullOrEmpty(LastError))
                {
                    LastError += Environment.NewLine;
                    LastError += Environment.NewLine;
                }
                bRet = false;
                LastError += string.Format(_resourceManager.GetString("IDS_UnableToStartService"), ServiceNameOMNetworkService, strMessage);
                LastError += Environment.NewLine;
                LastError += string.Format(_resourceManager.GetString("IDS_PleaseStartServiceManually"), ServiceNameOMNetworkService);
                SetupLog.Fatal(LastError);
            }
            return bRet;
        }

        // Re-register with SC - update information related to OM with new settings
        public bool ReRegisterSite()
        {
            // If the install registry key is missing, the method returns before the try block, so
            // the "Registered" config value is left unchanged in that case.
            bool bRet = true;

            // Double check if the Windows services exist, if NOT, re-install them
            if (!SetupHelper.DoesWindowServiceExist(CommonConst.SerivceNameMWExpertSystem))
            {
                SetupLog.Warn("ReRegisterSite() reinstalling Onsite Manager Windows Service " + CommonConst.SerivceNameMWExpertSystem + ".");
                SetupHelper.InstallMWExpertSystemService();
            }

            if (!SetupHelper.DoesWindowServiceExist(CommonConst.SerivceNameOMNetworkService))
            {
                SetupLog.Warn("ReRegisterSite() reinstalling Onsite Manager Windows Service " + CommonConst.SerivceNameOMNetworkService + ".");
                SetupHelper.InstallOMNetworkService();
            }

            // Opened read-only just to test that the key exists, then closed right away.
            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                   Utils.RegistryRedirectionFor64bitMode(OnsiteManagerRegPath), false);
            if (regKey == null)
            {
                SetupLog.Fatal("SilentRegisterOM() - The Onsite Manager does not appear to have been properly installed.");
                return false;
            }
            regKey.Close();

            try
            {
                // The stored installation ID becomes both AgentGuid and CustomerGuid below. If it
                // is missing or malformed, new Guid throws and the catch reports a generic
                // exception.
                string strCustomerGuid = OMCommonDataProvider.GetValueFromMWConfig("InstallationID");

                // A newly generated GUID is saved to the registry only on success (see below), so
                // a later run reuses it.
                string machineGuid = Utils.GetMachineGuidFromRegistry();
                if (string.IsNullOrEmpty(machineGuid))
                {
                    machineGuid = Guid.NewGuid().ToString();
                }

                Configurator cfg = new Configurator();

                string osVersion = String.Empty;
                // Reading the OS version is not fatal here. On failure the OM is sent with an
                // empty version string.
                try
                {
                    osVersion = Environment.OSVersion.Version.ToString();
                    SetupLog.Info("OS Version: " + osVersion);
                }
                catch (Exception ex)
                {
                    SetupLog.Warn("OS Version() Exception:" + Environment.NewLine + ex.ToString());
                }

                // MWExpertSystem Port, this can be null, in this case, set it to be ZERO
                string strPortNumber = cfg.GetKey("MW/General", "RemotingPort");
                // For example, "" gives 0 and "8080" gives 8080. Non-numeric text throws
                // FormatException, which the outer catch turns into a failed re-registration.
                int mwExpertSystemPort = string.IsNullOrEmpty(strPortNumber) ? 0 : Convert.ToInt32(strPortNumber);

                // OM IPs & VPN Ranges - not sent, to prevent issues due to customers changing their IP.
                string omIps = "127.0.0.1";

                // The callback is a static setting for the whole process. It is set right before
                // the SC call so that HTTPS certificate checks use
                // ConfigurationHelper.ValidateServerCertificate.
                ServicePointManager.ServerCertificateValidationCallback =
                    new System.Net.Security.RemoteCertificateValidationCallback(
                        ConfigurationHelper.ValidateServerCertificate
                        );

                //construct the OnsiteManager instance
                OnsiteManager newOm = new OnsiteManager();
                // Re-registration identifies the site by the stored installation ID, so AgentGuid
                // and CustomerGuid are always equal here.
                newOm.AgentGuid = new Guid(strCustomerGuid);
                newOm.CustomerGuid = new Guid(strCustomerGuid);
                newOm.City = "";
                newOm.Country = "";
                newOm.Company = OmInstallManager.OnsiteManagerDefaultName; 
                newOm.ContactEmail = "";
                newOm.ContactName = "";
                newOm.ContactPhone = "";
                newOm.MWExpertSystemPort = mwExpertSystemPort;
                newOm.OMIps = omIps;
                newOm.OMVpnRanges = null;
                newOm.OSVersion = osVersion;
                newOm.PoBox = "";
                newOm.PostalCode = "";
                newOm.Province = "";
                newOm.Street = "";
                newOm.TimeOnAgent = DateTime.UtcNow;
                newOm.VarCode = this.VarDomain;
                newOm.Version = Utils.GetInstalledOMProductVersion().ToString();
                newOm.InstallMachineName = Environment.MachineName;
                newOm.InstallMachineGuid = new Guid(machineGuid);

                // Every call to the installer service in this class builds its proxy from
                // SCMessagingUrl.
                SetupAdminProxy proxy = new SetupAdminProxy(this.SCMessagingUrl);
                IOMInstallerServiceV8 serviceV6 = proxy.GetInstallerService();

                //pass the OnsiteManager you built and get ScRegistrationResponse 
                SCRegistrationResponse scResponse = serviceV6.ReRegisterAgent(newOm);

                // Three outcomes: a rejected response (error text saved), a successful response,
                // or null (treated as no response).
                if (scResponse != null && !scResponse.Success)
                {
                    // SaveRegistrationError also sets LastError to the formatted failure message,
                    // which is kept as the error returned to the caller.
                    SaveRegistrationError(scResponse.ErrorMessages);

                    SetupLog.Fatal("ReRegisterSite() failed.");
                    bRet = false;
                }
                else if (scResponse != null && scResponse.Success)
                {
                    // Must be set before RaiseRegistrationSucceededEvent, which writes IsHosted
                    // into config.
                    isHosted = scResponse.IsHosted;
                    SetupLog.Info("Silent registration succeeded!");
                    // Service account rights are handled only after SC has accepted the
                    // re-registration. Its exceptions are logged inside and do not fail
                    // re-registration.
                    this.OMUpgradeHandleMWServiceAccount();
                    // Saves the machine GUID that was sent, so later registrations report the same
                    // InstallMachineGuid.
                    Utils.WriteRegistryValue(OnsiteManagerInstallRegPath, RegValueMachineGuid, machineGuid);
                    SetupLog.Info(String.Format("Machine Guid ({0}) saved to Registry.", machineGuid));

                    // Exceptions from this call, including network errors from UseGlobalSettings,
                    // reach the catch below and mark re-registration as failed.
                    RaiseRegistrationSucceededEvent(MWServiceUserName, MWServicePassword);
                    // Runs after the settings are stored. It can stop and restart both services.
                    HandleExpect100ContinueConfigSetting();
                }
                else
                {
                    LastError = "ReRegisterSite could not get response.";
                    bRet = false;
                    SetupLog.Fatal("ReRegisterSite() SCWebService.ReRegisterSite() return null. ");
                }
            }
            catch (Exception ex)
            {
                // Only the log entry has the exception details. LastError gets a short fixed text.
                LastError = "ReRegisterSite - exception occurred.";
                bRet = false;
                SetupLog.Fatal("ReRegisterSite() Exception:" + Environment.NewLine + ex.ToString());
            }
            finally
            {
                // Writes "true" or "false" whatever the outcome, except on the early return above.
                // IsRegistered parses this with Convert.ToBoolean.
                ConfigurationHelper.UpdateMWConfig("Registered", bRet.ToString().ToLower());
            }

            return bRet;
        }

        /// <summary>
        /// Each read builds a new client with a 300000 ms (five minute) timeout, the WSE policy and
        /// username token, the ServiceCenterURL from "MW/Primary" config, and the proxy from saved
        /// proxy settings.
        /// </summary>
        public MWInstallManager.WebReference.SCCommunication.ScWebServicesWse SCWebService
        {
            get
            {
                Configurator cfg = new Configurator();
                scWebService = new ScWebServicesWse();
                scWebService.Timeout = 300000; // ScStatus has to wait for up to 1 minute for SC responses.
                scWebService.SetPolicy(WseSecurityProvider.GetPolicy());
                scWebService.SetClientCredential<Microsoft.Web.Services3.Security.Tokens.UsernameToken>(WseSecurityProvider.GetToken());
                scWebService.Url = cfg.GetKey("MW/Primary", "ServiceCenterURL");

                ProxyConfiguration proxyConfig = new ProxyConfiguration();
                proxyConfig.LoadSettings();
                scWebService.Proxy = proxyConfig.BuildDefaultWebProxy();
                return scWebService;
            }
        }

        /// <summary>
        /// Checks whether the machine is registered.
        /// </summary>
        private bool IsRegistered
        {
            get
            {
                // A missing or empty value counts as not registered. Text other than true or
                // false, in any letter case, makes Convert.ToBoolean throw, and Register does not
                // catch that.
                string strRegistered = OMCommonDataProvider.GetValueFromMWConfig("Registered");
                if (string.IsNullOrEmpty(strRegistered))
                    return false;

                return Convert.ToBoolean(strRegistered);
            }
        }


        // New registration without database including information from the SP
        private bool RegisterEmptyOMSite()
        {
            // Starts false. Only a successful response, either on the first try or on the retry,
            // sets it to true.
            bool bRet = false;

            try
            {

                // Unlike ReRegisterSite, a failure while reading the product or OS version here
                // goes straight to the catch and fails registration.
                Version installedVersion = Utils.GetInstalledOMProductVersion();
                SetupLog.Info("Current Onsite Manager Version: " + installedVersion.ToString());
                string osVersion = Environment.OSVersion.Version.ToString();
                SetupLog.Info("OS Version: " + osVersion);

                Configurator cfg = new Configurator();
                string strPortNumber = cfg.GetKey("MW/General", "RemotingPort");
                int mwExpertSystemPort = String.IsNullOrEmpty(strPortNumber) ? 0 : Convert.ToInt32(strPortNumber);

                // Register has already filled an empty site GUID before calling here. This check
                // covers the same case again inside this method.
                Guid oSiteGuid = DataBaseUtil.GetSiteGUID();
                if (oSiteGuid.CompareTo(Guid.Empty) == 0)
                {
                    ConfigurationHelper.SetNewInstallationID(out oSiteGuid);
                }
                Guid machineGuid = System.Guid.Empty;
                // Machine GUID precedence: the registry value first, then
                // OmInstallManager.MachineGuid, then a newly generated GUID.
                string strMachineGuid = Utils.GetMachineGuidFromRegistry();
                if (string.IsNullOrEmpty(strMachineGuid))
                {
                    machineGuid = OmInstallManager.MachineGuid;
                    if (machineGuid.CompareTo(Guid.Empty) == 0)
                    {
                        machineGuid = Guid.NewGuid();
                    }
                }
                else
                {
                    // A malformed registry value throws here and fails registration through the
                    // catch below.
                    machineGuid = new Guid(strMachineGuid);
                }

                ServicePointManager.ServerCertificateValidationCallback =
                    new System.Net.Security.RemoteCertificateValidationCallback(
                        ConfigurationHelper.ValidateServerCertificate
                        );

                SetupAdminProxy proxy = new SetupAdminProxy(this.SCMessagingUrl);
                IOMInstallerServiceV8 serviceV6 = proxy.GetInstallerService();

                // Holds the joined SC error text, searched below for the rejected-site exception
                // name.
                string errorMessage = "";
                //construct the onsitemanager
                OnsiteManager newOm = new OnsiteManager();
                newOm.AgentGuid = oSiteGuid;
                newOm.CustomerGuid = oSiteGuid;
                newOm.City = "";
                newOm.Country = "";
                newOm.Company = OmInstallManager.OnsiteManagerDefaultName;
                newOm.ContactEmail = "";
                newOm.ContactName = "";
                newOm.ContactPhone = "";
                newOm.MWExpertSystemPort = mwExpertSystemPort;
                newOm.OMIps = "127.0.0.1";
                newOm.OMVpnRanges = null;
                newOm.OSVersion = osVersion;
                newOm.PoBox = "";
                newOm.PostalCode = "";
                newOm.Province = "";
                newOm.Street = "";
                newOm.TimeOnAgent = DateTime.UtcNow;
                newOm.VarCode = this.VarDomain;
                newOm.Version = installedVersion.ToString();
                newOm.InstallMachineName = Environment.MachineName;
                newOm.InstallMachineGuid = machineGuid;

                // First-time registration uses the site GUID as both AgentGuid and CustomerGuid,
                // as re-registration does.
                SCRegistrationResponse registrationResponse = serviceV6.RegisterAgent(newOm);

                if (!registrationResponse.Success)
                {
                    errorMessage = SaveRegistrationError(registrationResponse.ErrorMessages);

                    SetupLog.Fatal("RegisterEmptyOMSite()failed.");
                    //We need to register again with a new InstallationID only if the registration failed because
                    // of a rejected site.
                    if (errorMessage.Contains("OMRejectedException"))
                    {
                        // The rejected site's installation ID is replaced with a newly stored one,
                        // and the same OnsiteManager object is sent once more with the new GUID.
                        // No further retries follow.
                        ConfigurationHelper.SetNewInstallationID(out oSiteGuid);
                        newOm.AgentGuid = oSiteGuid;
                        newOm.CustomerGuid = oSiteGuid;
                        SetupLog.Warn(String.Format("OMRejectedException generate a new CustomerGuid/InstallationID {0} and register again.", oSiteGuid));
                        registrationResponse = serviceV6.RegisterAgent(newOm);

                        if (!registrationResponse.Success)
                        {
                            errorMessage = SaveRegistrationError(registrationResponse.ErrorMessages);
                            SetupLog.Fatal("Register rejected site failed.");
                        }
                        else // all well now stop both services as well
                        {
                            // After a successful retry both services are stopped. Stop messages
                            // are only logged. When reached through Register, both services are
                            // started again at its end.
                            string strMessage;
                            SetupHelper.StopService(ServiceNameMWExpertSystem, out strMessage);
                            if (!String.IsNullOrEmpty(strMessage))
                            {
                                SetupLog.Warn(String.Format("Failed to stop {0} Error: {1}", ServiceNameMWExpertSystem, strMessage));
                            }
                            SetupHelper.StopService(ServiceNameOMNetworkService, out strMessage);
                            if (!String.IsNullOrEmpty(strMessage))
                            {
                                SetupLog.Warn(String.Format("Failed to stop {0} Error: {1}", ServiceNameOMNetworkService, strMessage));
                            }
                        }
                    }
                }

                // Tests the retry's response when a retry happened, so a successful retry counts
                // as successful registration.
                if (!registrationResponse.Success)
                {
                    // Replaces the formatted message that SaveRegistrationError set with the bare
                    // joined SC error text.
                    LastError = errorMessage;
                    bRet = false;
                }
                else
                {
                    bRet = true;
                    // Saves the machine GUID that was sent, so later runs read it back from the
                    // registry instead of generating another one.
                    Utils.WriteRegistryValue(OnsiteManagerInstallRegPath, RegValueMachineGuid, machineGuid.ToString());
                    SetupLog.Info(String.Format("Machine Guid ({0}) saved to Registry.", machineGuid.ToString()));
                    SetupLog.Info("Registration succeeded!");
                    RaiseRegistrationSucceededEvent(MWServiceUserName, MWServicePassword);
                    HandleExpect100ContinueConfigSetting();
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                // Unlike ReRegisterSite, the exception message is included in LastError through
                // the IDS_FailedToRegisterWithError format.
                LastError = string.Format(_resourceManager.GetString("IDS_FailedToRegisterWithError"),
                    SoftwareTitle, ex.Message);
                SetupLog.Fatal("Error occurred while trying to register Onsite Manager: " + ex.ToString());
            }
            finally
            {
                // Records the outcome for IsRegistered. A failure here makes the next Register
                // call try first-time registration again.
                ConfigurationHelper.UpdateMWConfig("Registered", bRet.ToString().ToLower());
            }
            return bRet;
        }



        // Set up logon rights for the MW service account and hide it from the logon screen.
        // This handles the upgrade case: the service account is registered BEFORE registration,
        // since registration at that time needs the service account credential.
        private void OMUpgradeHandleMWServiceAccount()
        {
            // Exceptions from any step are logged and not rethrown, so a failure here never
            // changes the registration result.
            try
            {
                string strServiceAccount = MWServiceAccount.GetServiceAccountUserName();
                // When no service account user name is stored, nothing is changed.
                if (!String.IsNullOrEmpty(strServiceAccount))
                {
                    // Logon rights are granted to the name without its domain, while the
                    // terminal-server and welcome-screen calls below get the full name.
                    string accountNoDomain = MWServiceAccount.GetAccountNameNoDomain(strServiceAccount);
                    MWServiceAccount.AddLogonRights(accountNoDomain);

                    // Everything below is skipped when OMHelpers.IsOML() is true.
                    if (!OMHelpers.IsOML())
                    {
                        string errorMessage = "";
                        bool isWorkStation = OSVersionHelper.IsWorkStation(out errorMessage);
                        if (!isWorkStation)
                        {
                            string errMessage = "";
                            string ntDomainName = "";
                            // Only a server that is part of a domain has the account removed from
                            // the deny-terminal-server-logon setting.
                            bool bRet = OMEnvironment.IsPartOfDomain(ref ntDomainName, out errMessage);
                            if (bRet)
                            {
                                // On a server in a domain, remove the account from deny terminal server logon
                                if (!OMEnvironment.UncheckDenyLogonTerminalServer(strServiceAccount, out errorMessage))
                                {
                                    SetupLog.Warn(errorMessage);
                                }
                            }
                        }//end of is server

                        SetupLog.Info("OMUpgradeHandleMWServiceAccount going to hide Service From Windows Welcome Screen");
                        // Runs on workstations and servers alike, as long as IsOML is false. A
                        // failure is only logged as a warning.
                        if (!OMEnvironment.HideMWServiceFromWindowsWelcomeScreen(strServiceAccount, out errorMessage))
                        {
                            SetupLog.Warn(errorMessage); // not a fatal error
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("OMUpgradeHandleMWServiceAccount() Exception:" + Environment.NewLine + ex.ToString());
            }
        }


        /// <summary>
        /// Workaround for servers that do not handle Expect-100-Continue properly.
        /// If the check against the SC messaging URL fails with ExpectationFailed,
        /// Expect-100-Continue is turned off for MWExpertSystem and OMNetworkService.
        /// </summary>
        private void HandleExpect100ContinueConfigSetting()
        {
            // The probe contacts SC only when a proxy is enabled, so without a proxy nothing here
            // changes.
            bool needToModifyExpect100Continue = NeedToModifyExpect100Continue(DataBaseUtil.GetSiteGUID(), this.SCMessagingUrl);

            if (needToModifyExpect100Continue)
            {
                // Turns the setting off for this process's later requests and in both services'
                // configuration.
                ServicePointManager.Expect100Continue = false;
                OMHelper.ModifyExpect100ContinueForMWExpertSystem(false);
                OMHelper.ModifyExpect100ContinueForOMNetworkService(false);
                
                //Restart MWExpertSystem service and OMNetworkService - so the setting Expect-100-Continue can be applied to this service
                // otherwise - the setting will not be able to apply until this OM is reboot.
                string strMessage;
                // Only running services are stopped, but both are then started, so a service that
                // was stopped also ends up started.
                if(SetupHelper.IsServiceStarted(ServiceNameMWExpertSystem))
                {
                    SetupHelper.StopService(ServiceNameMWExpertSystem, out strMessage);
                }
                if (SetupHelper.IsServiceStarted(ServiceNameOMNetworkService))
                {
                    SetupHelper.StopService(ServiceNameOMNetworkService, out strMessage);
                }

                if (!SetupHelper.StartService(ServiceNameMWExpertSystem, out strMessage))
                {
                    SetupLog.Fatal("Unable to start Windows service MWExpertSystem");
                    SetupLog.Fatal(strMessage);
                }

                if (!SetupHelper.StartService(ServiceNameOMNetworkService, out strMessage))
                {
                    SetupLog.Fatal("Unable to start Windows service OMNetworkService");
                    SetupLog.Fatal(strMessage);
                }
            }
        }

        /// <summary>
        /// Order: the RemoteAccessLauncher Run key, the settings post to SC, the ObjectName
        /// registry value, the config values, and last the install report.
        /// </summary>
        private void RaiseRegistrationSucceededEvent(string strServiceAccountUsername, string strServiceAccountPassword)
        {
            this.SetRunKeyForRemoteAccessLauncher();

            this.SendOMSettingsToSC(strServiceAccountUsername, strServiceAccountPassword);

            // write ObjectName for uninstall - if the account already exists
            if (!String.IsNullOrEmpty(strServiceAccountUsername))
            {
                // A given service user name always overwrites ObjectName. Without one, "MWService"
                // is written only when no ObjectName exists yet.
                Utils.WriteRegistryValue(
                    OnsiteManagerInstallRegPath, RegValueObjectName, strServiceAccountUsername);
            }
            else
            {
                string strUserName = Utils.ReadRegistryValue(OnsiteManagerInstallRegPath, RegValueObjectName);
                if (string.IsNullOrEmpty(strUserName))
                {
                    Utils.WriteRegistryValue(
                       OnsiteManagerInstallRegPath, RegValueObjectName, "MWService");
                   
                }
            }

            // the OM and SC are symmetrical so this value can be read from the local DB.
            String strInstallationID = OMCommonDataProvider.GetValueFromMWConfig("InstallationID");

            // The CustomerGuid config entry gets the stored installation ID, the same value sent
            // as the site's GUID.
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.CustomerGuid, strInstallationID);
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.SCMessagingURL, SCMessagingUrl);
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.VarDomainName, VarDomain);
            // Stored as lowercase "true" or "false".
            ConfigurationHelper.UpdateMWConfig(MWSettingEntryString.HostedInstall, IsHosted.ToString().ToLower()); // True to register to be hosted only, false for self-registered
            ConfigurationHelper.SetInstallType(false);
            // Reading UseGlobalSettings can call SC's GetSCInfo. It is stored with bool.ToString
            // casing ("True" or "False"), unlike the lowercase HostedInstall value.
            ConfigurationHelper.UpdateMWConfig(DataBaseUtil.UseGlobalSettings, this.UseGlobalSettings.ToString());

            // This following should happen last
            if (this.SendInstallationInfoToSC)
            {
                this.SendInstallInfoToSC();
            }
        }

        /// <summary>
        /// Compares the host of the messaging URL that SC reports about itself with the host of
        /// SCMessagingUrl, ignoring case. For example, hosts "hostA" and "HOSTA" keep true, while
        /// "hostA" and "hostB" give false.
        /// </summary>
        public bool UseGlobalSettings
        {
            get
            {
                // The first read calls SC and caches the result in scInfo. Network or proxy errors
                // propagate to the caller.
                if (this.scInfo == null)
                {
                    SetupAdminProxy proxy = new SetupAdminProxy(this.SCMessagingUrl);
                    scInfo = proxy.GetInstallerService().GetSCInfo();
                }

                // Throws UriFormatException if either URL is not an absolute URI.
                Uri scInfoMessagingUri = new Uri(this.scInfo.SCMessagingUrl);
                Uri installScMessagingUri = new Uri(this.SCMessagingUrl);

                string scInfoScHost = scInfoMessagingUri.Host;
                string installScHost = installScMessagingUri.Host;
                if (!scInfoScHost.Equals(installScHost, StringComparison.OrdinalIgnoreCase))
                {
                    // Nothing resets the field to true, so one host mismatch makes every later
                    // read return false.
                    this.bUseGlobalSettings = false;
                }
                return this.bUseGlobalSettings;
            }
        }

        /// <summary>
        /// Joins the SC errors with no separator, so ["A","B"] gives "AB". It sets LastError from
        /// that text and returns the bare joined text. A null array makes the foreach throw
        /// NullReferenceException.
        /// </summary>
        private string SaveRegistrationError(string[] errors)
        {
            string errorMessage = String.Empty;

            foreach (string error in errors)
            {
                errorMessage += error;
            }

            this.LastError = String.Format(_resourceManager.GetString("IDS_FailedToRegisterWithError"),
                 SoftwareTitle, errorMessage);
            SetupLog.Fatal("Unable to register with the Service Center - ErrorMessage: " + errorMessage);
            return errorMessage;
        }

        /// <summary>
        /// Save the URLs to the MWExpertSystem.exe.config file.
        /// </summary>
        /// <param name="scMessagingURL"></param>
        /// <param name="scURL"></param>
        /// <returns></returns>
        private bool SaveUrlsToMWExpertSystemConfigFile(string scMessagingURL, string scURL)
        {
            // A URL that fails validation is only logged. Each save is still attempted, and the
            // returned value is the result of the second save, the messaging URL.
            bool bRet = true;

            SetupLog.Info(String.Format("Saving URL settings to  MWExpertSystem.exe.config file."));
            StringBuilder sbMessage = new StringBuilder();
            string errorMsg;
            // The template's {0} takes the validation error and {1} takes the URL. The finished
            // text is written to the fatal log.
            sbMessage.Append("Unable to connect to the URL with error: {0}").Append(Environment.NewLine).Append(Environment.NewLine);
            sbMessage.Append("Do you wish to continue with the following URL?").Append(Environment.NewLine);
            sbMessage.Append("{1}").Append(Environment.NewLine).Append(Environment.NewLine);
            sbMessage.Append("Click Yes to continue with the URL setting.");

            if (!OMHelper.IsURLValid(scURL, out errorMsg))
            {
                SetupLog.Fatal(String.Format(sbMessage.ToString(), errorMsg, scURL));
            }

            bRet = ConfigurationHelper.SaveSCURLToMWExpertSystemConfig(scURL, out errorMsg);
            if (!bRet)
            {
                SetupLog.Fatal(String.Format("Failed to save Service Center URL {0} to MWExpertSystem configuration file. ", scURL));
            }


            if (!OMHelper.IsURLValid(scMessagingURL, out errorMsg))
            {
                SetupLog.Fatal(String.Format(sbMessage.ToString(), errorMsg, scMessagingURL));
            }
            bRet = ConfigurationHelper.SaveSCMessagingURLToMWExpertSystemConfig(scMessagingURL, out errorMsg);
            if (!bRet)
            {
                SetupLog.Fatal(String.Format("Failed to save SSMessaging URL {0}  to MWExpertSystem configuration file. ", scMessagingURL));
            }
            return bRet;
        }

        /// <summary>
        /// Builds an install-status data set for this site and reports it to SC. The method returns
        /// nothing, and failures are only logged.
        /// </summary>
        public void SendInstallInfoToSC()
        {
            // The log line is written only when both the user name and the password are set.
            if ((!string.IsNullOrEmpty(this.MWServiceUserName)) && (!string.IsNullOrEmpty(this.MWServicePassword)))
            {
                SetupLog.Info("MWService account " + this.MWServiceUserName + " has been sent to Service Center");
            }

            bool result = true;

            Version installingVersion = Utils.GetInstalledOMProductVersion();
            SetupLog.Info("Sending " + installingVersion.ToString() + " installation version information to Service Center");

            try
            {
                string strMessage;

                // Reported as a plain success unless NeedToReboot changes it below.
                OMInstallStatus installationStatus = OMInstallStatus.INSTALLSUCCEEDED;
                string statusMessage = "";

                Guid siteGuid = DataBaseUtil.GetSiteGUID();
                Guid installDuration = System.Guid.Empty;
                string sqlServerVersion = DataBaseUtil.GetSQLServerVersion();
                string connectionString = LANRITOR.Common.Configuration.OM.OmConfigurator.GetConnectionString();
                bool isSQLLocal = Utils.IsSQLServerLocal(connectionString, System.Environment.MachineName, Utils.GetThisMachineIp());
                string stackTrace = "";

                var installErrorCode = InstallPackageErrorCode.Unknown;
                var additionalNonFatalErrors = "";

                // A pending reboot changes the reported status. If HandleRebootPendingKey finds
                // the machine has rebooted since the saved boot time, plain success is reported
                // again, with the same message text.
                if (this.NeedToReboot)
                {
                    installationStatus = OMInstallStatus.INSTALLSUCCEEDEDREQUIREDREBOOT;
                    statusMessage = "Install succeeded but a reboot is required.";
                    // Besides returning its result, this call can add the RunOnce entry and save
                    // the current boot time for a later check.
                    bool bRebootPreDone = HandleRebootPendingKey();
                    if (bRebootPreDone)
                    {
                        installationStatus = OMInstallStatus.INSTALLSUCCEEDED;
                    }
                }

                DataSet statusDataSet = ConfigurationHelper.GetInstallStatusDataSet(siteGuid, installDuration, installingVersion.ToString(), installationStatus,
                    statusMessage, sqlServerVersion, true, stackTrace, SoftwareTitle,
                    out strMessage, installErrorCode, additionalNonFatalErrors);

                // A null data set means it could not be built. strMessage then holds the reason,
                // and nothing is sent.
                if (statusDataSet != null)
                {
                    ServicePointManager.ServerCertificateValidationCallback =
                        new System.Net.Security.RemoteCertificateValidationCallback(
                            ConfigurationHelper.ValidateServerCertificate
                            );
                    // Uses a newly built SCWebService client, whose URL comes from the
                    // ServiceCenterURL config key rather than SCUrl.
                    result = SCWebService.ReportOMInstallResult(statusDataSet, out strMessage);
                    if (!result)
                    {
                        SetupLog.Fatal("ReportOMInstallResult() failed: " + strMessage);
                    }
                }
                else
                {
                    SetupLog.Fatal("GetInstallStatusDataSet() failed: " + strMessage);
                    result = false;
                }
            }
            catch (Exception ex)
            {
                result = false;
                SetupLog.Fatal("SendInstallInfoToSC() Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Reads the installation ID, builds the settings data set from the given credentials, and
        /// posts it to SC. A malformed ID or any failure is logged and does not stop the caller.
        /// </summary>
        private void SendOMSettingsToSC(string serviceUserName, string servicePassword)
        {
            try
            {
                string strInstallationID = OMCommonDataProvider.GetValueFromMWConfig("InstallationID");
                DataSet omSettings = OMConfigurationUtil.GetOMSettings(serviceUserName, servicePassword);
                ServicePointManager.ServerCertificateValidationCallback =
                    new System.Net.Security.RemoteCertificateValidationCallback(
                        ConfigurationHelper.ValidateServerCertificate
                        );
                SCWebService.PostOMSettings(new Guid(strInstallationID), omSettings);
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("Error sending OM settings to SC. Error: " + ex.ToString());
            }
        }

        /// <summary>
        /// Adds a RunOnce entry, under HKLM without 64-bit redirection, that runs the installer
        /// with the OMNewInstallAfterReboot argument. Windows runs a RunOnce entry once and removes
        /// it.
        /// </summary>
        public static void SetRunOnceKey_OMNewInstallAfterReboot()
        {
            const string RUN_ONCE_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";
            // Opened writable. A null key means the path is missing, and only a fatal log entry is
            // written.
            Microsoft.Win32.RegistryKey keyRunOnce = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RUN_ONCE_PATH, true);
            if (keyRunOnce != null)
            {
                try
                {
                    string strFullname = Utils.GetOMInstallPath();
                    strFullname = System.IO.Path.Combine(strFullname, "Bin");
                    strFullname = System.IO.Path.Combine(strFullname, "MWInstallManager.exe");
                    // For an install path P this gives "\"P\Bin\MWInstallManager.exe\"
                    // OMNewInstallAfterReboot", quoted so that spaces in P are allowed.
                    string strRunOnceValue = String.Format("\"{0}\" OMNewInstallAfterReboot", strFullname);
                    keyRunOnce.SetValue(RunOnceValueOMNewInstallAfterReboot, strRunOnceValue);
                    SetupLog.Info("Added RunOnce key OMNewInstallAfterReboot.");
                }
                catch (Exception ex)
                {
                    SetupLog.Fatal(String.Format("SetRunOnceKey_OMNewInstallAfterReboot() Exception: {0}", ex.ToString()));
                }
                finally
                {
                    // The key is closed whether or not SetValue succeeded.
                    keyRunOnce.Close();
                }
            }
            else
            {
                SetupLog.Fatal("SetRunOnceKey_OMNewInstallAfterReboot() - Could not find key " + RUN_ONCE_PATH);
            }
        }

        ///returns true if we can continue with install(no reboot pending)
        private bool HandleRebootPendingKey()
        {
            // Returns true when a reboot is no longer pending. The first call, with no RunOnce
            // entry and no saved boot time, creates both and returns false. Later calls compare
            // the boot time.
            bool bRet = false;

            //won't throw Security exceptions
            Microsoft.Win32.RegistryKey regKeyRunOnce = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", false);


            // Opened writable because the reboot bookkeeping values are deleted from this key when
            // the reboot is found to be done.
            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                   Utils.RegistryRedirectionFor64bitMode(OnsiteManagerInstallRegPath), true);

            object oKey = regKey.GetValue(CommonConst.OMNewInstallUI_RebootPending);

            try
            {
                object oKeyLastBootUpTime = regKey.GetValue(OMInstallHelper.KeyLastBootUpTime);
                object oKeyOMNewInstallAfterReboot = regKeyRunOnce.GetValue(RunOnceValueOMNewInstallAfterReboot);

                // Neither marker exists yet, so this starts tracking: it sets the RunOnce entry
                // and records the current boot time. bRet stays false.
                if (oKeyOMNewInstallAfterReboot == null && oKeyLastBootUpTime == null)
                {
                    RegisterOM.SetRunOnceKey_OMNewInstallAfterReboot();
                    OMInstallHelper.SaveLastBootUpTime();
                }
                else
                {
                    if (oKeyLastBootUpTime != null)
                    {
                        // The saved value is parsed as Int64 ticks. A non-numeric value throws and
                        // lands in the catch below.
                        Int64 iLastBootUpTime = Convert.ToInt64(oKeyLastBootUpTime.ToString());
                        // WMI returns LastBootUpTime as a DMTF string, which
                        // ManagementDateTimeConverter turns into a DateTime, compared in ticks.
                        using (System.Management.ManagementObjectSearcher query =
                            new System.Management.ManagementObjectSearcher("root\\CIMV2", "SELECT LastBootUpTime FROM Win32_OperatingSystem WHERE Primary='true'"))
                        using (System.Management.ManagementObjectCollection results = query.Get())
                        {
                        foreach (System.Management.ManagementObject mo in results)
                        {
                            DateTime dateTime = System.Management.ManagementDateTimeConverter.ToDateTime(
                                mo.Properties[OMInstallHelper.KeyLastBootUpTime].Value.ToString());
                            Int64 ticks = dateTime.Ticks;
                            // For example, a saved value of 100 and a current boot of 150 ticks
                            // means the machine has rebooted since, so the result is true. Equal
                            // values mean it is the same boot.
                            if (ticks > iLastBootUpTime)
                            {
                                bRet = true;
                                break;
                            }
                            // Only the first returned object is checked, whatever the comparison
                            // result.
                            break; // Only need to look at the primary OS drive.
                        }
                        }
                    }
                    else
                    {
                        // A RunOnce entry without a saved boot time is treated as if the reboot
                        // had been done.
                        bRet = true;
                    }
                }

                // Once the reboot is done, all three bookkeeping values are removed so the next
                // run starts tracking from scratch.
                if (bRet)
                {
                    if (oKey != null)
                    {
                        regKey.DeleteValue(CommonConst.OMNewInstallUI_RebootPending);
                        SetupLog.Info("HandleRebootPendingKey() - removed OMNewInstallUI_RebootPending key");
                    }
                    if (oKeyLastBootUpTime != null)
                    {
                        regKey.DeleteValue(OMInstallHelper.KeyLastBootUpTime);
                        SetupLog.Info("HandleRebootPendingKey() - removed KeyLastBootUpTime key");
                    }

                    object oKeyTemp = regKey.GetValue(CommonConst.SecondTimeToSetRunOnceKey);
                    if (oKeyTemp != null)
                    {
                        regKey.DeleteValue(CommonConst.SecondTimeToSetRunOnceKey);
                        SetupLog.Info("HandleRebootPendingKey() - removed SecondTimeToSetRunOnceKey key");
                    }
                }
            }
            catch (Exception ex)
            {
                // After an exception the RebootPending marker is still removed. The method returns
                // whatever bRet held when the exception was thrown.
                SetupLog.Warn("HandleRebootPendingKey() Exception: " + ex);
                try
                {
                    if (regKey != null && oKey != null)
                    {
                        regKey.DeleteValue(CommonConst.OMNewInstallUI_RebootPending);
                        SetupLog.Info("HandleRebootPendingKey() - removed OMNewInstallUI_RebootPending key");
                    }
                }
                catch (Exception exx)
                {
                    SetupLog.Warn("HandleRebootPendingKey() Exception occurred inside of the catch: " + exx);
                }
            }
            finally
            {
                // Both keys are closed here, whichever path was taken above.
                if (regKey != null) regKey.Close();
                if (regKeyRunOnce != null) regKeyRunOnce.Close();
            }

            return bRet;
        }

        

        /// <summary>
        /// Adds a Run entry, opened through 64-bit redirection, that starts
        /// RemoteAccessLauncher.exe from the install's bin folder with the -V argument at each
        /// logon.
        /// </summary>
        private void SetRunKeyForRemoteAccessLauncher()
        {
            const string CURRENT_VERSION_REG_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
            Microsoft.Win32.RegistryKey keyRun = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(CURRENT_VERSION_REG_PATH), true);
            if (keyRun != null)
            {
                try
                {
                    string strFullname = Utils.GetOMInstallPath();
                    strFullname = System.IO.Path.Combine(strFullname, @"bin\RemoteAccessLauncher.exe");
                    // The path is quoted so that spaces in the install path are allowed. The
                    // argument goes after the closing quote.
                    strFullname = "\"" + strFullname + "\" -V";
                    keyRun.SetValue("LANRITORRemoteAccessLauncher", strFullname);
                    SetupLog.Info("Created a run key LANRITORRemoteAccessLauncher.");
                }
                catch
                {
                    // The bare catch logs a fixed message without the exception details.
                    SetupLog.Fatal("Failed to create a run key - LANRITORRemoteAccessLauncher.");
                }
                finally
                {
                    keyRun.Close();
                }
            }
            else
            {
                SetupLog.Fatal("SetRunKeyForRemoteAccessLauncher() - Could not find key " + CURRENT_VERSION_REG_PATH);
            }
        }

        /// <summary>
        /// Joins the non-empty "IPAddress" values with ";". For example, rows "A", "", "B" give
        /// "A;B". A DBNull cell becomes "" and is skipped.
        /// </summary>
        private string ConstructOmIPsString(DataTable dtIPs)
        {
                                         
            StringBuilder omIps = new StringBuilder();
            foreach (DataRow row in dtIPs.Rows)
            {
                string stremporaryIp = row["IPAddress"].ToString();
                if (!String.IsNullOrEmpty(stremporaryIp))
                {
                    if (omIps.Length > 0)
                    {
                        omIps.Append(";");
                    }
                    omIps.Append(stremporaryIp);
                }
            }
            return omIps.ToString();
        }

        /// <summary>
        /// Returns true only when a probe through the configured proxy gets HTTP 417
        /// (ExpectationFailed), and in that case also turns Expect-100-Continue off for that
        /// service point and the process. Without an enabled proxy it returns false without
        /// contacting SC.
        /// </summary>
        private bool NeedToModifyExpect100Continue(Guid siteGuid, string scMessagingURL)
        {
            bool bRet = false;
            ProxyConfiguration proxyConfig = new ProxyConfiguration();
            proxyConfig.LoadSettings();
            System.Net.IWebProxy webProxy = null;
            try
            {
                if (proxyConfig.EnableProxy)
                {
                    webProxy = proxyConfig.BuildDefaultWebProxy();
                    ServicePoint sp = System.Net.ServicePointManager.FindServicePoint(scMessagingURL, webProxy);
                    // Turned on before the probe so the request sends the Expect header and can
                    // trigger the 417 this method checks for.
                    System.Net.ServicePointManager.Expect100Continue = true;
                    sp.Expect100Continue = true;

                    ScWebServicesWse scWebService = new ScWebServicesWse();
                    scWebService.Timeout = 300000; // ScStatus has to wait for up to 1 minute for SC responses.
                    scWebService.SetPolicy(WseSecurityProvider.GetPolicy());
                    scWebService.SetClientCredential<Microsoft.Web.Services3.Security.Tokens.UsernameToken>(WseSecurityProvider.GetToken());
                    scWebService.Url = scMessagingURL;
                    scWebService.Proxy = webProxy;
                    // The returned online status is ignored. Only an exception thrown by the call
                    // matters.
                    scWebService.IsOnLine();
                }
            }
            catch (System.Net.WebException webEx)
            {
                // Other WebException statuses leave bRet false. Exceptions that are not
                // WebException propagate to the caller.
                if (webEx.Status == WebExceptionStatus.ProtocolError)
                {
                    System.Net.HttpWebResponse response =
                        (System.Net.HttpWebResponse)webEx.Response;
                    if (response.StatusCode == System.Net.HttpStatusCode.ExpectationFailed)
                    {
                        bRet = true;
                        System.Net.ServicePointManager.Expect100Continue = false;
                        // Looks up the service point with the same URL and proxy as the probe
                        // used, so the setting applies where the 417 came from.
                        ServicePoint sp = System.Net.ServicePointManager.FindServicePoint(scMessagingURL, webProxy);
                        sp.Expect100Continue = false;
                    }
                }
            }
            return bRet;
        }
        #endregion
    }
}
