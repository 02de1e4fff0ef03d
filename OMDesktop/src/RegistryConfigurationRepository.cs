/*
 * Reads and writes this agent's install settings in one of two modes, picked by the IsOML registry
 * string. In the mode where that string equals "True", values come from the DMInstallKey subtree,
 * and the two service URLs come from an XML config file in the install folder's Bin directory; in
 * the other mode they come from SupportAssistantInstallKey. Every public getter reads IsOML from
 * the registry again, so a mode change shows up on the next call. Relative keys are prefixed with
 * RootKey, which the constructor fixes once per instance. Most read failures are logged and
 * returned as null, empty, zero or Guid.Empty, but malformed Guid or Uri strings still throw.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml;

using log4net;
using Microsoft.Win32;
using LANRITOR.OM.Desktop.Wcf;
using LANRITOR.OM.Desktop;

namespace LANRITOR.OM.Desktop {
    internal class RegistryConfigurationRepository : IConfigurationRepostory {
        private const string SoftwareKey = @"HKEY_LOCAL_MACHINE\SOFTWARE";
        private const string SoftwareWow6432Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node";
        private const string CustomerGuidDMRelativeKey = @"Level Platforms\Managed Workplace\Onsite Manager\Install";
        private const string SupportAssistantInstallKey = @"Level Platforms\Managed Workplace\Support Assistant\Install";
        private const string SupportAssistantDefaultInstallFolder = @"C:\Program Files (x86)\Level Platforms\Support Assistant";

        /// <summary>
        /// In the IsOML mode the customer Guid is appended to this key as a subkey, and that subkey
        /// is read under SoftwareKey rather than RootKey.
        /// </summary>
        private const string DeviceGuidDMRelativeKey = @"Level Platforms\Managed Device";
        private const String DevicePath = "WebActions/DeepLink.aspx?TargetArea=DeviceOverview&GoToPage=true&DeviceGuid=";


        private const string DMInstallKey = @"Level Platforms\Managed Workplace\Onsite Manager\Install";

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// this class MUST be the only one reading/writing to all registry keys.
        /// </summary>
        private string RootKey = SoftwareKey;

        public RegistryConfigurationRepository() {
            // The variable is read at machine scope; when it is "AMD64", every RootKey-based read
            // and write goes under Wow6432Node, and any other value keeps plain SOFTWARE.
            if (Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE", EnvironmentVariableTarget.Machine) == "AMD64") {
                RootKey = SoftwareWow6432Key;
            }
        }

        /// <summary>
        /// Builds the full path from SoftwareKey when dontUseWow6432 is set, otherwise from
        /// RootKey. It returns null when the key or value is absent and string.Empty when the read
        /// or the cast throws, for example when the value is a DWORD. Callers test with
        /// IsNullOrEmpty, so they treat both outcomes alike; reportError false silences both log
        /// lines.
        /// </summary>
        private String GetRegistrySZValue(String key, String keyValue, bool dontUseWow6432 = false, bool reportError = true) {
            object value = null;
            String regValue = string.Empty;
            String targetKey = string.Empty;

            if (logger.IsDebugEnabled) {
                logger.DebugFormat("GetRegistrySZValue: role({0}) SoftwareKey({1}) RootKey({2}) key({3}) value({4}) dontUseWow6432({5})",
                    OMRole.Tray, SoftwareKey, RootKey, key, keyValue, dontUseWow6432);
            }

            if (dontUseWow6432) {
                targetKey = string.Format(@"{0}\{1}", SoftwareKey, key);
            } else {
                targetKey = string.Format(@"{0}\{1}", RootKey, key);
            }

            try {
                value = Registry.GetValue(targetKey, keyValue, null);
                if (value == null) {
                    if (reportError) {
                        logger.ErrorFormat("GetRegistrySZValue: keyName({0}) does not exist in {1}", keyValue, targetKey);
                    }
                    return null;
                }
                regValue = (String)value;
            } catch (Exception ex) {
                if (reportError) {
                    logger.ErrorFormat("GetRegistrySZValue: ex({0})", ex);
                }
            }
            return regValue;
        }

        /// <summary>
        /// Always writes under RootKey and catches nothing, so a failure from Registry.SetValue,
        /// such as lacking rights to HKLM, reaches the caller.
        /// </summary>
        private void SetRegistrySZValue(String key, String keyValue, String sValue) {
            String regValue = string.Empty;
            String targetKey = string.Empty;
            targetKey = string.Format(@"{0}\{1}", RootKey, key);
            Registry.SetValue(targetKey, keyValue, sValue, RegistryValueKind.String);
        }

        /// <summary>
        /// Returns 0 both when the value is absent and when the read or the (int) cast throws, so
        /// callers cannot tell a stored 0 from a missing value.
        /// </summary>
        private int GetRegistryDwordValue(String key, String keyValue) {
            object value = null;
            int regValue = 0;
            String targetKey = string.Empty;

            targetKey = string.Format(@"{0}\{1}", RootKey, key);

            try {
                value = Registry.GetValue(targetKey, keyValue, null);
                if (value == null) {
                    logger.ErrorFormat("GetRegistryDwordValue: keyName({0}) does not exist in {1}", keyValue, targetKey);
                } else {
                    regValue = (int)value;
                }
            } catch (Exception ex) {
                logger.ErrorFormat("GetRegistryDwordValue: ex({0})", ex);
            }
            return regValue;
        }

        /// <summary>
        /// Like SetRegistrySZValue, this writes under RootKey and lets exceptions propagate.
        /// </summary>
        private void SetRegistryDwordValue(String key, String keyValue, int sValue) {
            String regValue = string.Empty;
            String targetKey = string.Empty;

            targetKey = string.Format(@"{0}\{1}", RootKey, key);
            Registry.SetValue(targetKey, keyValue, sValue, RegistryValueKind.DWord);
        }

        /// <summary>
        /// In the IsOML mode the URL is the AutoUpdateURL entry of the MW/Primary config section;
        /// otherwise it is the SCURL registry value. A null or empty result gives null, while a
        /// string that is not an absolute URI makes the Uri constructor throw.
        /// </summary>
        public Uri GetScUrl() {
            String url = string.Empty;

            if (IsOML()) {
                url = GetMWConfigKey("MW/Primary", "AutoUpdateURL");
            } else {
                url = GetRegistrySZValue(SupportAssistantInstallKey, "SCURL");
            }
            if (String.IsNullOrEmpty(url)) {
                return null;
            }
            return new Uri(url);
        }

        /// <summary>
        /// Same pattern as GetScUrl, using the ServiceCenterURL config entry or the SCMessagingURL
        /// registry value.
        /// </summary>
        public Uri GetScMessagingUrl() {
            String uri = string.Empty;

            if (IsOML()) {
                uri = GetMWConfigKey("MW/Primary", "ServiceCenterURL");
            } else {
                uri = GetRegistrySZValue(SupportAssistantInstallKey, "SCMessagingURL");
            }
            if (String.IsNullOrEmpty(uri)) {
                return null;
            }
            return new Uri(uri);
        }

        /// <summary>
        /// Returns Guid.Empty when the value is missing; a malformed string makes the Guid
        /// constructor throw FormatException.
        /// </summary>
        public Guid GetCustomerGuid() {
            String customerGuid = string.Empty;

            if (IsOML()) {
                customerGuid = GetRegistrySZValue(DMInstallKey, "CustomerGuid");
            } else {
                customerGuid = GetRegistrySZValue(SupportAssistantInstallKey, "CustomerGuid");
            }

            if (String.IsNullOrEmpty(customerGuid)) {
                return Guid.Empty;
            }

            // Wraps a bare value in braces, so "0f8fad5b-d9cb-469f-a165-70867728950e" becomes
            // "{0f8fad5b-d9cb-469f-a165-70867728950e}"; the Guid constructor accepts either form.
            if (!customerGuid.StartsWith("{")) {
                customerGuid = string.Format("{{{0}}}", customerGuid);
             }
            return new Guid(customerGuid);
        }

        /// <summary>
        /// Delegates entirely to TicketProxy; nothing here reads the registry.
        /// </summary>
        public Uri GetDeviceUrl() {
            return TicketProxy.GetDeviceOverviewDeepLinkUrl();
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so "true", "TRUE" or a missing value all
        /// count as false; reportError is off, so probing the flag never logs.
        /// </summary>
        public Boolean IsOML() {
            String oml = string.Empty;
            Boolean bIsOml = false;

            oml = GetRegistrySZValue(DMInstallKey, "IsOML", false, false);
            if (!String.IsNullOrEmpty(oml) && oml.Equals("True")) {
                bIsOml = true;
            } else {
                bIsOml = false;
            }
            return bIsOml;
        }

        /// <summary>
        /// In the IsOML mode a missing Path gives null, which GetMWConfigKey treats as failure. In
        /// the other mode a missing Path falls back to the default folder, so that branch never
        /// returns null.
        /// </summary>
        public String GetOMInstalldir() {
            String omInstall = string.Empty;

            if (IsOML()) {
                omInstall = GetRegistrySZValue(DMInstallKey, "Path");
                if (String.IsNullOrEmpty(omInstall)) {
                    return null;
                }
            } else {
                omInstall = GetRegistrySZValue(SupportAssistantInstallKey, "Path", false, true);
                if (String.IsNullOrEmpty(omInstall)) {
                    return SupportAssistantDefaultInstallFolder;
                }
            }
            return omInstall;
        }

        public String GetMWConfigKey(String sectionName, String keyName) {
            String cfgValue = null;
            String[] splitSectionName = null;
            String parentSection = null;
            String parentSectionName = null;
            // Splits at the first '/' only, so "MW/Primary" gives "MW" and "Primary". A name with
            // no '/' has no second element, and the indexing on the next lines throws
            // IndexOutOfRangeException outside the try.
            splitSectionName = sectionName.Split(new char[] { '/' }, 2);
            parentSection = splitSectionName[0];
            parentSectionName = splitSectionName[1];

            XmlElement targetSection;
            XmlElement parentTargetSection;

            String appConfig = "MWExpertSystem.exe.config";
            String installDir = GetOMInstalldir();
            if (installDir == null) {
                logger.ErrorFormat("GetMWConfigKey: install folder not found");
                return cfgValue;
            }
            String expertSystemPath = Path.Combine(Path.Combine(installDir, "Bin"), appConfig);

            if (!File.Exists(expertSystemPath)) {
                logger.ErrorFormat("GetMWConfigKey: MWExpertSystem configuration file({0}) not found", expertSystemPath);
            }
            if (logger.IsDebugEnabled) {
                logger.DebugFormat("GetMWConfigKey: file({0})", expertSystemPath);
            }

            ConfigXmlDocument configDoc = new ConfigXmlDocument();

            try {
                // A missing or malformed file makes Load throw; the catch below logs the
                // exception, and cfgValue stays null.
                configDoc.Load(expertSystemPath);
                // Each level is tested for children and a matching tag before the indexer
                // descends, so an absent section leaves cfgValue null.
                if (configDoc.HasChildNodes && configDoc["configuration"].GetElementsByTagName(parentSection).Count > 0) {
                    parentTargetSection = configDoc["configuration"][parentSection];
                    if (parentTargetSection.HasChildNodes && parentTargetSection.GetElementsByTagName(parentSectionName).Count > 0) {
                        targetSection = parentTargetSection[parentSectionName];
                        if (targetSection.HasChildNodes && targetSection.GetElementsByTagName("add").Count > 0) {
                            // The ".//" form matches an add element at any depth under the target
                            // section, and the first match in document order wins.
                            XmlElement targetElement = (XmlElement)targetSection.SelectSingleNode(".//add[@key=\"" + keyName + "\"]");
                            if (targetElement != null) {
                                cfgValue = targetElement.GetAttribute("value");
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                logger.ErrorFormat("GetMWConfigKey: ex({0})", ex);
            }
            return cfgValue;
        }

        /// <summary>
        /// The IsOML mode returns 0 without touching the registry; the other mode returns the
        /// DWORD, or 0 when it is absent.
        /// </summary>
        public int GetCheckWithSc() {
            int checkWithSc = 0;
            String checkWithScStr = string.Empty;

            if (IsOML()) {
                return checkWithSc;
            }

            checkWithSc = GetRegistryDwordValue(SupportAssistantInstallKey, "CheckWithSc");
            return checkWithSc;
        }

        /// <summary>
        /// The IsOML branch builds the subkey from the customer Guid's default hyphenated form
        /// without braces. It reads that subkey with dontUseWow6432 set, so the path ignores
        /// RootKey. A malformed DeviceGuid string makes the Guid constructor throw.
        /// </summary>
        public Guid GetDeviceGuid() {
            String deviceGuidStr = string.Empty;
            Guid deviceGuid;
            String deviceKey;
            if (IsOML()) {
                String customerGuid = GetCustomerGuid().ToString();

                deviceKey = DeviceGuidDMRelativeKey + "\\" + customerGuid;
                deviceGuidStr = GetRegistrySZValue(deviceKey, "DeviceGuid", true);
            } else {
                deviceGuidStr = GetRegistrySZValue(SupportAssistantInstallKey, "DeviceGuid");
            }
            if (String.IsNullOrEmpty(deviceGuidStr)) {
                return Guid.Empty;
            }
            deviceGuid = new Guid(deviceGuidStr);
            return deviceGuid;
        }

        /// <summary>
        /// Returns 0 in the IsOML mode or when the DWORD is missing.
        /// </summary>
        public int GetProfileId() {
            int profileId = 0;

            if (IsOML()) {
                return profileId;
            }
            profileId = GetRegistryDwordValue(SupportAssistantInstallKey, "ProfileId");
            return profileId;
        }

        /// <summary>
        /// Returns Guid.Empty in the IsOML mode or when the value is missing; a malformed string
        /// throws in the Guid constructor.
        /// </summary>
        public Guid GetProfileSyncGuid() {
            String profileSyncGuidStr = string.Empty;
            Guid profileSyncGuid;

            if (IsOML()) {
                return Guid.Empty;
            }
            profileSyncGuidStr = GetRegistrySZValue(SupportAssistantInstallKey, "ProfileSyncGuid");
            if (String.IsNullOrEmpty(profileSyncGuidStr)) {
                return Guid.Empty;
            }

            profileSyncGuid = new Guid(profileSyncGuidStr);
            return profileSyncGuid;
        }

        /// <summary>
        /// These setters write under SupportAssistantInstallKey beneath RootKey whatever IsOML
        /// says, and they do not check the format of guidString.
        /// </summary>
        public void SetCheckWithSc(int value) {
            SetRegistryDwordValue(SupportAssistantInstallKey, "CheckWithSc", value);
        }
        public void SetProfileId(int value) {
            SetRegistryDwordValue(SupportAssistantInstallKey, "ProfileId", value);
        }
        public void SetProfileSyncGuid(String guidString) {
            SetRegistrySZValue(SupportAssistantInstallKey, "ProfileSyncGuid", guidString);
        }
    }
}
