using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITOR.Communication.Common.MicrosoftDefender
{
    /// <summary>
    /// Snapshot of one device's Defender health as sent between agent and server. Most members are
    /// nullable because the client may not report them; null means not reported, not false or zero.
    /// </summary>
    [Serializable]
    public class MicrosoftDefenderStatus
    {
        /// <summary>
        /// Both identifiers are fixed here and have private setters, so only this constructor sets
        /// them. The parameterless constructor does not exist, which matters to any serializer that
        /// needs one.
        /// </summary>
        public MicrosoftDefenderStatus(Guid deviceGuid, int deviceID)
        {
            DeviceGuid = deviceGuid;
            OmDeviceID = deviceID;
        }

        #region Properties

        // A globally unique identifier for a device.
        public Guid DeviceGuid { get; private set; }
        /// <summary>
        /// Device ID on the management server side, set with DeviceGuid so a status can be matched
        /// without a lookup.
        /// </summary>
        public int OmDeviceID { get; private set; }
        // Version number of the antimalware engine being used by the client. This version number indicates the antimalware engine version.
        public string AmEngineVersion { get; set; }

        // Version number of the antimalware client
        public string AmProductVersion { get; set; }

        // Indicates whether the client is running in normal mode or passive mode. Passive mode indicates that some other security product replaced Windows Defender Antivirus or Microsoft Security Essentials on the computer.
        // NULL - Flag is not set, No value means normal mode
        public string AmRunningMode { get; set; }

        // Indicates whether the antimalware service is enabled. The value is true or false. If it is false, the antimalware client is not being used to protect the computer, and all the status attributes might be set to NULL.
        public Nullable<bool> AmServiceEnabled { get; set; }

        // Version number of the installed antimalware service. This version number indicates the service version.
        public string AmServiceVersion { get; set; }

        // Indicates whether antispyware protection in the antimalware client is enabled. Possible values are true or false. 
        public Nullable<bool> AntispywareEnabled { get; set; }

        // Number of days since the spyware signature, or definition file, was last updated because the client last received one or more signature updates from Windows Update, Automatic Updates, or Windows Server Update Services.
        public Nullable<uint> AntispywareSignatureAge { get; set; }

        // Date and time that the spyware signature, or definition file, was last updated on the client computer. 
        public Nullable<DateTime> AntispywareSignatureLastUpdatedUtc { get; set; }

        // Version number of the client spyware signature, or definition file. This version number indicates the relative age of the signature file.
        public string AntispywareSignatureVersion { get; set; }

        // Indicates whether antivirus protection in the client is enabled. Possible values are true or false.
        public Nullable<bool> AntivirusEnabled { get; set; }

        // Number of days since the antimalware signature, or definition file, was last updated on the client computer because the client last received one or more signature updates from Windows Update, Automatic Updates, or Windows Server Update Services.
        public Nullable<uint> AntivirusSignatureAge { get; set; }

        // Date and time that the antimalware signature, or definition file, was last updated on the client computer. 
        public Nullable<DateTime> AntivirusSignatureLastUpdatedUtc { get; set; }

        // Version number of the client antimalware signature, or definition file. This version number indicates the relative age of the signature file. It is similar to the antispyware signature version number.
        public string AntivirusSignatureVersion { get; set; }

        // Indicates whether the behavior monitor for the antimalware client is enabled. Possible values are true or false.
        public Nullable<bool> BehaviorMonitorEnabled { get; set; }

        // Indicates the state of the computer. 
        public Nullable<uint> ComputerState { get; set; }

        // Number of days since the last full scan of the client. 
        public Nullable<uint> FullScanAge { get; set; }

        // Date and time of the last full scan of the client. 
        public Nullable<DateTime> FullScanStartTimeUtc { get; set; }

        /// <summary>
        /// End of the last full scan; paired with FullScanStartTimeUtc, and either may be null
        /// independently.
        /// </summary>
        public Nullable<DateTime> FullScanEndTimeUtc { get; set; }

        // Indicates whether the client is configured to be tamper protected. Possible values are true or false.
        public Nullable<bool> IsTamperProtected { get; set; }

        // Number of days since the last quick scan of the client. 
        public Nullable<uint> QuickScanAge { get; set; }

        // Date and time of the last quick scan of the client.
        public Nullable<DateTime> QuickScanStartTimeUtc { get; set; }

        /// <summary>
        /// End of the last quick scan; paired with QuickScanStartTimeUtc, and either may be null
        /// independently.
        /// </summary>
        public Nullable<DateTime> QuickScanEndTimeUtc { get; set; }

        // Indicates whether real-time protection is enabled. Possible values are true or false. 
        public Nullable<bool> RealTimeProtectionEnabled { get; set; }

        // Indicates whether real-time protection is on.  
        // Important   This reflects the actual state of RTP, regardless of whether it is on by default or it was configured to be on.
        public Nullable<bool> RealTimeProtection { get; set; }

        // Indicates whether real-time protection is off.  
        // Important   This reflects the actual state of RTP, regardless of whether it is on by default or it was configured to be on.
        public Nullable<bool> DisableRealtimeMonitoring { get; set; }

        // Enables file sample submission when MAPS reporting is enabled.
        public Nullable<int> CloudDeliveredProtection { get; set; }

        // Indicates whether the protection feature is enabled.
        public Nullable<int> EnableControlledFolderAccess { get; set; }


        // One entry for each active malware infection on the client's system. If no threats are detected, the collection is empty. 
        public List<ThreatInfo> ThreatsDetected { get; set; }

        #endregion
    }

    /// <summary>
    /// One detected threat as reported by the client. Status and severity are carried as raw byte
    /// codes, so both ends must agree on the code tables.
    /// </summary>
    [Serializable]
    public class ThreatInfo
    {
        /// <summary>
        /// Identifies the detection, so repeated reports of the same threat can be matched.
        /// </summary>
        public Guid ThreatDetectionID { get; set; }

        public byte ThreatStatusID { get; set; }

        public byte ThreatSeverityID { get; set; }

        /// <summary>
        /// Always stated in UTC, matching the other Utc timestamps in this file.
        /// </summary>
        public DateTime ThreatDetectionTimestampUtc { get; set; }

        public string ThreatName { get; set; }
    }
}
