namespace LANRITOR.Common
{
    /// <summary>
    /// Numbers are explicit and not contiguous. PatchHealth (310) is declared before AMTEvents
    /// (16), so declaration order does not follow value order, and 8, 28–32 and 37–101 are
    /// unassigned.
    /// </summary>
    public enum AlertType
    {
        Undefined = 0,
        Availability = 1,
        WindowsEvents = 2,
        PerformanceCounters = 3,
        WindowsServices = 4,
        NetworkServices = 5,
        SNMP = 6,
        SNMPTraps = 7,
        Syslog = 9,
        FortiGate = 10,
        WebsiteDown = 11,
        WebsiteSearch = 12,
        WebsiteResponse = 13,
        CustomLog = 14,
        PatchStatus = 15,
        PatchHealthDeviceCheckForUpdates = 308,
        PatchHealthPatchStatus = 309,
        PatchHealth = 310,
        AMTEvents = 16,
        Bandwidth = 17,
        SCE = 18,
        NewDeviceFound = 19,
        AutomatedTaskTaskError = 20,
        AutomatedTaskScriptResults = 21,
        DeviceWarranty = 22,
        PrintServices_ErrorMessage = 23, // Alert with printer error message (for example: door open).
        PrintServices_Status = 24, // Alert with printer not ready message (ready to print, off-line, paused, etc.).
        PrintServices_Supplies = 25, // Alert with printer supplies (media) change.
        PrintServices_TonerLevel = 26, // Alert with printer toner low level indication.
        PrintServices_PageCount = 27, // Alert with printer page count details.
        SiteNotReceivingData = 33, // Alert when site does not receive data for more than 24 hours.
        OMNotProcessingCommands = 34, // Alert when the OM and all of its connected devices are down for more than 24 hours.
        NewDevice = 35, // Alert when a new device registers.
        SiteNotCommunicating = 36, // Alert when site receives data only but does not send it
        WindowsEventNT6 = 102,
        MonitoringFailure = 300, // Alert when a check could not succeed
        AvVirusDefinitionOutOfDate = 301, // antivirus out-of-date signature file
        AvVirusThreatDetected = 302, // AntiVirusDetectThreat = (activeThreats > 0)
        AvDisabled = 303, // AntiVirusIsEnabled = !enabled
        AvVirusScanOverdue = 304, // antivirus scan overdue
        AvDeviceRestartRequired = 305, // device restart required (for any reason, including missing patches).
        AutomatedTaskPackageResult = 306, // Automated Package Result.
        InvalidCredential = 307, // Invalid Credential.
        BcsDomainNameBlocked = 311,
        IbuBackup = 312,
        MicrosoftDefenderStatus = 314,
        MicrosoftDefenderBehavior = 315,
        S1AgentDisabled = 316,
        S1AgentThreatDetected = 317,
    }
}
