/*
 * Immutable record of one syslog message: its facility and severity as enums, their display names
 * as separate strings, the message text and a timestamp, all set once by the internal constructor.
 */
using System;

namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// Wraps a single Syslog message.
    /// </summary>
    [Serializable]
    public class Syslog
    {
        /// <summary>
        /// Values follow the standard syslog facility codes 0 to 23; casting any other integer to
        /// this enum does not throw and just yields an unnamed value.
        /// </summary>
        public enum FacilityType
        {
            KernelMessages = 0,
            UserLevelMessages = 1,
            MailSystem = 2,
            SystemDaemons = 3,
            SecurityAuthorizationMessages = 4,
            MessagesGeneratedInternallyBySyslogd = 5,
            LinePrinterSubsystem = 6,
            NetworkNewsSubsystem = 7,
            UucpSubsystem = 8,
            CronFacility = 9,
            SecurityAuthorizationMessagesPrivate = 10,
            FtpDaemon = 11,
            NtpSubsystem = 12,
            LogAudit = 13,
            LogAlert = 14,
            ClockDaemon = 15,
            LocalUse0 = 16,
            LocalUse1 = 17,
            LocalUse2 = 18,
            localUse3 = 19,
            localUse4 = 20,
            localUse5 = 21,
            localUse6 = 22,
            localUse7 = 23,
        }

        /// <summary>
        /// Standard syslog severities, where a lower number means more urgent: Emergency is 0 and
        /// Debug is 7, so a filter like "severity &lt;= Warning" keeps codes 0 to 4.
        /// </summary>
        public enum SeverityType
        {
            Emergency = 0,
            Alert = 1,
            Critical = 2,
            Error = 3,
            Warning = 4,
            Notice = 5,
            Informational = 6,
            Debug = 7,
        }

        internal FacilityType _facility;
        internal SeverityType _severity;
        /// <summary>
        /// The names are kept apart from the enum values and never derived from them, so nothing
        /// checks that FacilityName matches Facility.
        /// </summary>
        internal string _facilityName;
        internal string _severityName;
        internal string _message;
        internal DateTime _timestamp;

        public FacilityType Facility
        {
            get
            {
                return _facility;
            }
        }

        public SeverityType Severity
        {
            get
            {
                return _severity;
            }
        }

        public string FacilityName
        {
            get
            {
                return _facilityName;
            }
        }

        public string SeverityName
        {
            get
            {
                return _severityName;
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
        }

        /// <summary>
        /// Stores every argument as given, with no null or range checks.
        /// </summary>
        internal Syslog(FacilityType facility, SeverityType severity, string facilityName, string severityName, string message, DateTime timestamp)
        {
            this._facility = facility;
            this._severity = severity;
            this._facilityName = facilityName;
            this._severityName = severityName;
            this._message = message;
            this._timestamp = timestamp;
        }
    }
}
