/*
 * Defines the string names of text-based OM commands and three sets of names held back from
 * particular receivers. Each constant's value equals its identifier, and because they are const,
 * callers in other assemblies embed the text at compile time, so changing a value needs those
 * callers rebuilt. The sets are HashSet<string> with the default comparer, so membership is exact
 * and case-sensitive. Every entry of OMCommandsExcludedFromDms also appears in
 * OMCommandsExcludedFromMacDms, which adds patch, monitoring, alert-rule and antivirus names.
 * Readonly fixes only the field references; Add and Remove on the sets still work and affect every
 * reader.
 */
using System.Collections.Generic;

namespace LANRITOR.Communication.Commands
{
    /// <summary>
    /// Name of commands.
    /// </summary>
    public class TextBasedOMCommands
    {
        /// <summary>
        /// Listed in both DM exclusion sets, like GetAMTDevicesConfigs, UpdateAMTEvents and
        /// UpdateAMTEventsAlertRule, and in no OM set.
        /// </summary>
        public const string AMTTurnPower = "AMTTurnPower";
        /// <summary>
        /// This name and every name down to EliminateDevicesByGuid sit in none of the three sets.
        /// </summary>
        public const string AutomatedTaskIntegrityCheck = "AutomatedTaskIntegrityCheck";
        public const string ClearAlert = "ClearAlert";
        public const string ConfirmWsusRegistration = "ConfirmWsusRegistration";
        public const string DeleteScriptJobs = "DeleteScriptJobs";
        public const string DetachIP = "DetachIP";
        public const string DeployFenvofenBackUpAgent = "DeployFenvofenBackUpAgent";
        public const string EliminateDevices = "EliminateDevices";
        public const string EliminateDevicesByGuid = "EliminateDevicesByGuid";
        /// <summary>
        /// In no set, so a membership test on any of the three returns false.
        /// </summary>
        public const string ExecutableCommand = "ExecutableCommand";
        /// <summary>
        /// Both DM exclusion sets list this name.
        /// </summary>
        public const string GetAMTDevicesConfigs = "GetAMTDevicesConfigs";
        /// <summary>
        /// OMUpgrade and RestartFastOMCommandPolling are in no set.
        /// </summary>
        public const string OMUpgrade = "OMUpgrade";
        public const string RestartFastOMCommandPolling = "RestartFastOMCommandPolling";
        /// <summary>
        /// Only the macOS DM set lists this; OMCommandsExcludedFromDms does not.
        /// </summary>
        public const string ResyncPatchDeviceLinks = "ResyncPatchDeviceLinks";
        /// <summary>
        /// RunCSharp through SerializedCommand appear in no set.
        /// </summary>
        public const string RunCSharp = "RunCSharp";
        public const string RunSQL = "RunSQL";
        public const string SerializedCommand = "SerializedCommand";
        /// <summary>
        /// Unlike SetSiteProfile next to it, this name is in no exclusion set.
        /// </summary>
        public const string SetProfilesForDevices = "SetProfilesForDevices";
        /// <summary>
        /// Listed in both DM exclusion sets.
        /// </summary>
        public const string SetSiteProfile = "SetSiteProfile";
        public const string SubmitScriptExeJobs = "SubmitScriptExeJobs";
        /// <summary>
        /// Only in the macOS DM set, along with ResyncPatchDeviceLinks and the patch approval and
        /// configuration names.
        /// </summary>
        public const string SynchronizeWSUS = "SynchronizeWSUS";
        /// <summary>
        /// This name and TriggerScan are in no set.
        /// </summary>
        public const string SendBitLockerPolicyData = "SendBitLockerPolicyData";
        public const string TriggerScan = "TriggerScan";
        /// <summary>
        /// Both AMT event names are in both DM sets.
        /// </summary>
        public const string UpdateAMTEvents = "UpdateAMTEvents";
        public const string UpdateAMTEventsAlertRule = "UpdateAMTEventsAlertRule";
        /// <summary>
        /// The three automated task alert-rule names and the two bandwidth names after them are in
        /// no set.
        /// </summary>
        public const string UpdateAutomatedTaskAlertRules = "UpdateAutomatedTaskAlertRules";
        public const string UpdateAutomatedTaskScriptAlertRules = "UpdateAutomatedTaskScriptAlertRules";
        public const string UpdateAutomatedTaskSystemAlertRules = "UpdateAutomatedTaskSystemAlertRules";
        public const string UpdateBandwidthAlertRules = "UpdateBandwidthAlertRules";
        public const string UpdateBandwidthMonitors = "UpdateBandwidthMonitors";
        /// <summary>
        /// In both DM sets.
        /// </summary>
        public const string UpdateCommAlertRule = "UpdateCommAlertRule";
        /// <summary>
        /// None of the sets list this.
        /// </summary>
        public const string UpdateCredentialSets = "UpdateCredentialSets";
        /// <summary>
        /// In the macOS DM set only.
        /// </summary>
        public const string UpdateCustomLogAlertRules = "UpdateCustomLogAlertRules";
        /// <summary>
        /// In no set, although the names on either side are in the macOS DM set.
        /// </summary>
        public const string UpdateDeviceExclusionRules = "UpdateDeviceExclusionRules";
        /// <summary>
        /// This name and the next three are in the macOS DM set only.
        /// </summary>
        public const string UpdateEvents = "UpdateEvents";
        public const string UpdateFortiGateAlertRules = "UpdateFortiGateAlertRules";
        public const string UpdateMonitoredCustomLogs = "UpdateMonitoredCustomLogs";
        public const string UpdateMonitoredWebsites = "UpdateMonitoredWebsites";
        /// <summary>
        /// This name through UpdateNewDeviceFoundAlertRules are in no set.
        /// </summary>
        public const string UpdateMWExpertSystemCommPort = "UpdateMWExpertSystemCommPort";
        public const string UpdateNetworkDiscoverySettings = "UpdateNetworkDiscoverySettings";
        public const string UpdateNetworkServices = "UpdateNetworkServices";
        public const string UpdateNetworkServicesAlertRules = "UpdateNetworkServicesAlertRules";
        public const string UpdateNewDeviceFoundAlertRules = "UpdateNewDeviceFoundAlertRules";
        /// <summary>
        /// The only name in OMCommandsExcludedFromOms besides the four S1 names, and absent from
        /// both DM sets.
        /// </summary>
        public const string UpdateOMIps = "UpdateOMIps";
        /// <summary>
        /// The branding and community config names are in no set, unlike UpdateOMLs below.
        /// </summary>
        public const string UpdateOmlBrandingInfo = "UpdateOmlBrandingInfo";
        public const string UpdateOMLNetworkCommunityConfig = "UpdateOMLNetworkCommunityConfig";
        /// <summary>
        /// In both DM sets, although the two OML names above it are in none.
        /// </summary>
        public const string UpdateOMLs = "UpdateOMLs";
        /// <summary>
        /// Patch approval and patch device configuration are in the macOS DM set only.
        /// </summary>
        public const string UpdatePatchApprovals = "UpdatePatchApprovals";
        public const string UpdatePatchDeviceConfiguration = "UpdatePatchDeviceConfiguration";
        /// <summary>
        /// Unlike the plain patch names above, these two variants are in no set, so a macOS DM
        /// membership test returns false for them.
        /// </summary>
        public const string UpdateIvantiPatchApprovals = "UpdateIvantiPatchApprovals";
        public const string UpdateIvantiPatchDeviceConfiguration = "UpdateIvantiPatchDeviceConfiguration";
        /// <summary>
        /// The performance counter and plugin names through UpdatePlugins are in the macOS DM set
        /// only.
        /// </summary>
        public const string UpdatePerfCounterAlertRule = "UpdatePerfCounterAlertRule";
        public const string UpdatePerfCounters = "UpdatePerfCounters";
        public const string UpdatePluginConfiguration = "UpdatePluginConfiguration";
        public const string UpdatePlugins = "UpdatePlugins";
        /// <summary>
        /// This name and every print services name through UpdatePrintServicesSettings are in both
        /// DM sets.
        /// </summary>
        public const string UpdatePrinterTransforms = "UpdatePrinterTransforms";
        public const string UpdatePrintServices_ErrorMessageAlertRules = "UpdatePrintServices_ErrorMessageAlertRules";
        public const string UpdatePrintServices_PageCountAlertRules = "UpdatePrintServices_PageCountAlertRules";
        public const string UpdatePrintServices_StatusAlertRules = "UpdatePrintServices_StatusAlertRules";
        public const string UpdatePrintServices_SuppliesAlertRules = "UpdatePrintServices_SuppliesAlertRules";
        public const string UpdatePrintServices_TonerLevelAlertRules = "UpdatePrintServices_TonerLevelAlertRules";
        public const string UpdatePrintServicesSettings = "UpdatePrintServicesSettings";
        /// <summary>
        /// UpdateProfiles and UpdateRdpUrl are in no set, unlike SetSiteProfile.
        /// </summary>
        public const string UpdateProfiles = "UpdateProfiles";
        public const string UpdateRdpUrl = "UpdateRdpUrl";
        /// <summary>
        /// Both SCE names are in both DM sets.
        /// </summary>
        public const string UpdateSCEAlertRules = "UpdateSCEAlertRules";
        public const string UpdateSCEMonitor = "UpdateSCEMonitor";
        /// <summary>
        /// In no set.
        /// </summary>
        public const string UpdateSCMessagingUrl = "UpdateSCMessagingUrl";
        /// <summary>
        /// In the macOS DM set only.
        /// </summary>
        public const string UpdateMwusSettings = "UpdateMwusSettings";
        /// <summary>
        /// UpdateServices and its alert rules are in the macOS DM set only.
        /// </summary>
        public const string UpdateServices = "UpdateServices";
        public const string UpdateServicesAlertRules = "UpdateServicesAlertRules";
        /// <summary>
        /// The site configuration, connectivity URL, SNMP, stale device and syslog names through
        /// UpdateSyslogMonitors are in no set.
        /// </summary>
        public const string UpdateSiteConfiguration = "UpdateSiteConfiguration";
        public const string UpdateSiteConnectivityURLs = "UpdateSiteConnectivityURLs";
        /// <summary>
        /// The sets use the default case-sensitive comparer, so "UpdateSnmpAlertRules" would not
        /// match this name; keep the mixed SNMP/Snmp casing exactly as written.
        /// </summary>
        public const string UpdateSNMPAlertRules = "UpdateSNMPAlertRules";
        public const string UpdateSnmpCounters = "UpdateSnmpCounters";
        public const string UpdateSNMPTrapAlertRules = "UpdateSNMPTrapAlertRules";
        public const string UpdateSnmpTrapMonitors = "UpdateSnmpTrapMonitors";
        public const string UpdateStaleDeviceLifeTime = "UpdateStaleDeviceLifeTime";
        public const string UpdateSyslogAlertRules = "UpdateSyslogAlertRules";
        public const string UpdateSyslogMonitors = "UpdateSyslogMonitors";
        /// <summary>
        /// This name, both NT6 names, UpdateWinEventsAlertRule and UpdateWsusSettings are in the
        /// macOS DM set only.
        /// </summary>
        public const string UpdateWebsiteAlertRules = "UpdateWebsiteAlertRules";
        public const string UpdateWindowsEventNT6AlertRule = "UpdateWindowsEventNT6AlertRule";
        public const string UpdateWindowsEventNT6Monitors = "UpdateWindowsEventNT6Monitors";
        /// <summary>
        /// Entered twice in the macOS DM set initializer; HashSet.Add returns false on the repeat,
        /// so the set holds it once and no exception occurs.
        /// </summary>
        public const string UpdateWinEventsAlertRule = "UpdateWinEventsAlertRule";
        public const string UpdateWsusSettings = "UpdateWsusSettings";
        /// <summary>
        /// In both DM sets, whereas UpdateWsusSettings above is in the macOS DM set only.
        /// </summary>
        public const string UpdateWSUSURL = "UpdateWSUSURL";
        
        /// <summary>
        /// ApplyAVPolicy through UpdateAvDeviceRestartRequiredAlerts are all in the macOS DM set
        /// and in neither of the other two sets.
        /// </summary>
        public const string ApplyAVPolicy = "ApplyAVPolicy";
        public const string UpdateAVConfiguration = "UpdateAVConfiguration";
        public const string UpdateAvVirusDefinitionOutOfDateMonitors = "UpdateAvVirusDefinitionOutOfDateMonitors";
        public const string UpdateAvVirusThreatDetectedMonitors = "UpdateAvVirusThreatDetectedMonitors";
        public const string UpdateAvDisabledMonitors = "UpdateAvDisabledMonitors";
        public const string UpdateAvVirusScanOverdueMonitors = "UpdateAvVirusScanOverdueMonitors";
        public const string UpdateAvDeviceRestartRequiredMonitors = "UpdateAvDeviceRestartRequiredMonitors";
        /// <summary>
        /// These five alert names mirror the five monitor names above one for one, and both groups
        /// share the same set membership.
        /// </summary>
        public const string UpdateAvVirusDefinitionOutOfDateAlerts = "UpdateAvVirusDefinitionOutOfDateAlerts";
        public const string UpdateAvVirusThreatDetectedAlerts = "UpdateAvVirusThreatDetectedAlerts";
        public const string UpdateAvDisabledAlerts = "UpdateAvDisabledAlerts";
        public const string UpdateAvVirusScanOverdueAlerts = "UpdateAvVirusScanOverdueAlerts";
        public const string UpdateAvDeviceRestartRequiredAlerts = "UpdateAvDeviceRestartRequiredAlerts";

        /// <summary>
        /// In the macOS DM set only.
        /// </summary>
        public const string UpdateWuaUrls = "UpdateWuaUrls";

        public const string QASleepTest = "QASleepTest"; // For QA Testing

        /// <summary>
        /// Both premium RC names are in no set.
        /// </summary>
        public const string UpdatePremiumRcConfig = "UpdatePremiumRcConfig";
        public const string RetryFailedPremiumRcInstalls = "RetryFailedPremiumRcInstalls";

        /// <summary>
        /// In both DM sets but not in the OM set.
        /// </summary>
        public const string UpdateExcludedDevices = "UpdateExcludedDevices";

        /// <summary>
        /// Only this Velraren name is in the macOS DM set; the install and upgrade names below are
        /// in no set.
        /// </summary>
        public const string UpdateVelrarenAgentServices = "UpdateVelrarenAgentServices";

        public const string InstallVelrarenAgentService = "InstallVelrarenAgentService";

        public const string UpgradeVelrarenAgent = "UpgradeVelrarenAgent";

        /// <summary>
        /// In the macOS DM set only.
        /// </summary>
        public const string UninstallIbuAgent = "UninstallIbuAgent";


        /// <summary>
        /// All three names from here through MicrosoftDefenderScanNow are in the macOS DM set only.
        /// </summary>
        public const string UpdateMicrosoftDefenderConfiguration = "UpdateMicrosoftDefenderConfiguration";

        public const string UpdateMicrosoftDefenderStatusMonitors = "UpdateMicrosoftDefenderStatusMonitors";

        public const string MicrosoftDefenderScanNow = "MicrosoftDefenderScanNow";

        /// <summary>
        /// In no set.
        /// </summary>
        public const string ASMPatchNow = "ASMPatchNow";

        /// <summary>
        /// In the macOS DM set only; the two names after it are in no set.
        /// </summary>
        public const string UpdateAfpBaseAddress = "UpdateAfpBaseAddress";
        public const string InstallSentinelOne = "InstallSentinelOne";
        public const string UpdateIvantiLicense = "UpdateIvantiLicense";

        /// <summary>
        /// These four S1 names are the only ones listed in all three sets.
        /// </summary>
        public const string UpdateS1AgentDisabledAlerts = "UpdateS1AgentDisabledAlerts";
        public const string UpdateS1AgentThreatDetectedAlerts = "UpdateS1AgentThreatDetectedAlerts";
        public const string UpdateS1AgentDisabledMonitors = "UpdateS1AgentDisabledMonitors";
        public const string UpdateS1ThreatDetectedMonitors = "UpdateS1ThreatDetectedMonitors";

        /// <summary>
        /// Despite its macOS name, this is in none of the sets, OMCommandsExcludedFromMacDms
        /// included.
        /// </summary>
        public const string UpdateMacOSPatchConfiguration = "UpdateMacOSPatchConfiguration";

        //OM Commands that are not sent to previous OMs
        public static readonly HashSet<string> OMCommandsExcludedFromOms = new HashSet<string>
        {
            UpdateOMIps,
            UpdateS1AgentDisabledAlerts,
            UpdateS1AgentThreatDetectedAlerts,
            UpdateS1AgentDisabledMonitors,
            UpdateS1ThreatDetectedMonitors,
        };

        //OM Commands that are not sent to previously released DMs
        public static readonly HashSet<string> OMCommandsExcludedFromDms = new HashSet<string>
        {
            AMTTurnPower,
            GetAMTDevicesConfigs,
            UpdateAMTEvents,
            UpdateAMTEventsAlertRule,
            UpdateCommAlertRule,
            UpdatePrinterTransforms,
            UpdatePrintServices_ErrorMessageAlertRules,
            UpdatePrintServices_PageCountAlertRules,
            UpdatePrintServices_StatusAlertRules,
            UpdatePrintServices_SuppliesAlertRules,
            UpdatePrintServices_TonerLevelAlertRules,
            UpdatePrintServicesSettings,
            UpdateOMLs,
            SetSiteProfile,
            UpdateSCEMonitor,
            UpdateSCEAlertRules,
            UpdateWSUSURL,
            UpdateExcludedDevices,
            UpdateS1AgentDisabledAlerts,
            UpdateS1AgentThreatDetectedAlerts,
            UpdateS1AgentDisabledMonitors,
            UpdateS1ThreatDetectedMonitors,
        };

        //Configuration that is not sent to previously released macOS DMs
        public static readonly HashSet<string> OMCommandsExcludedFromMacDms = new HashSet<string>
        {
            AMTTurnPower,
            GetAMTDevicesConfigs,
            UpdateAMTEvents,
            UpdateAMTEventsAlertRule,
            UpdateCommAlertRule,
            UpdatePrinterTransforms,
            UpdatePrintServices_ErrorMessageAlertRules,
            UpdatePrintServices_PageCountAlertRules,
            UpdatePrintServices_StatusAlertRules,
            UpdatePrintServices_SuppliesAlertRules,
            UpdatePrintServices_TonerLevelAlertRules,
            UpdatePrintServicesSettings,
            UpdateOMLs,
            SetSiteProfile,
            UpdateSCEMonitor,
            UpdateSCEAlertRules,
            UpdateWSUSURL,
            ResyncPatchDeviceLinks,
            SynchronizeWSUS,
            UpdateCustomLogAlertRules,
            UpdateMonitoredCustomLogs,
            UpdateMonitoredWebsites,
            UpdatePatchApprovals,
            UpdatePatchDeviceConfiguration,
            UpdatePerfCounterAlertRule,
            UpdatePerfCounters,
            UpdatePluginConfiguration,
            UpdatePlugins,
            UpdateServices,
            UpdateServicesAlertRules,
            UpdateWebsiteAlertRules,
            UpdateWindowsEventNT6AlertRule,
            UpdateWindowsEventNT6Monitors,
            UpdateWinEventsAlertRule,
            UpdateWinEventsAlertRule,
            UpdateWsusSettings,
            UpdateEvents,
            UpdateFortiGateAlertRules,
            ApplyAVPolicy,
            UpdateVelrarenAgentServices,
            UpdateAVConfiguration,
            UpdateAvVirusDefinitionOutOfDateMonitors,
            UpdateAvVirusThreatDetectedMonitors,
            UpdateAvDisabledMonitors,
            UpdateAvVirusScanOverdueMonitors,
            UpdateAvDeviceRestartRequiredMonitors,
            UpdateAvVirusDefinitionOutOfDateAlerts,
            UpdateAvVirusThreatDetectedAlerts,
            UpdateAvDisabledAlerts,
            UpdateAvVirusScanOverdueAlerts,
            UpdateAvDeviceRestartRequiredAlerts,
            UpdateWuaUrls,
            UpdateExcludedDevices,
            UpdateMwusSettings,
            UninstallIbuAgent,
            UpdateMicrosoftDefenderConfiguration,
            UpdateMicrosoftDefenderStatusMonitors,
            MicrosoftDefenderScanNow,
            UpdateAfpBaseAddress,
            UpdateS1AgentDisabledAlerts,
            UpdateS1AgentThreatDetectedAlerts,
            UpdateS1AgentDisabledMonitors,
            UpdateS1ThreatDetectedMonitors,
        };
    }
}
