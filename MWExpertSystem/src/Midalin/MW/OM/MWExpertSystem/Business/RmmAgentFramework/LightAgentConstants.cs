namespace Midalin.MW.OM.MWExpertSystem.Business.RmmAgentFramework
{
    public static class LightAgentConstants
    {
        /// <summary>
        /// The service's custom commands (sc control MWExpertSystem N; a service takes 128 to 255).
        /// The installer sends 206 to revert the Windows Update settings before an upgrade.
        /// </summary>
        public enum Command
        {
            Probe = 128,
            ForceDiscoveryScan = 129,
            TraceLogOff = 130,
            TraceLogError = 131,
            TraceLogWarning = 132,
            TraceLogInformation = 133,
            TraceLogVerbose = 134,
            RunScriptExe = 135,
            RefresPatchPolicyCache = 136,
            RefresPatchDevices = 137,
            RefreshCommandsFromSC = 138,
            PrintStatePatchAgent = 139,
            RefreshCustomfieldOptions = 140,
            DumpPerformanceCounterScanTimes = 141,
            RunCSharpCode = 142,
            ScanOfAllManagedDevices = 143,
            ForceFlushAndSendAllData = 144,
            ForceRefreshPodAvailability = 145,
            DumpRunningTaskInstances = 146,
            DumpTaskSchedules = 147,
            ResetTodayTasks = 148,
            DumpDeviceStatus = 149,
            RevertWindowsUpdateSettings = 206,
            RefreshPluginManager = 150,
            ScanBEServer = 151,
            CheckPluginMonitors = 152,
            CheckPerfCountersNow = 153,
            LogAllLoggerInstances = 154,
            ScanAllDevicesDetails = 155,
            DeltaScanOfAllManagedDevices = 156,
            SynchronizeAlertSubjects = 157,
            CheckWindowsPendingRebootStatus = 158,
            SiteSecurity = 159,
            PatchSecurity = 160,
            ToggleSecurityAssessmentEnrollmentStatus = 161,
            ASMPatchStatusReportToSC = 162,
            ASMPatchAgentDataReportToSC = 163,
            PTBSAgentVersionCheck = 164,
            IBUAgentDeployment = 165,
            IBUDeploymentStatusReport = 166,
            MicrosoftDefenderSettingsManagement = 167,
            MicrosoftDefenderStatusCollection = 168,
            BitLockerSettingsManagement = 169,
            OpenPortScan = 170
        }
    }
}
