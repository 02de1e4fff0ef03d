using System;

namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// Wraps information on a single Windows event.
    /// </summary>
    public class WindowsEvent
    {
        /// <summary>
        /// Associated level of severity.
        /// </summary>
        public enum SeverityLevel
        {
            Critical = 0,
            Error = 1,
            Warning = 2,
            Info = 3,
            Verbose = 4,
            SecurityAuditSuccess = 5,
            SecurityAuditFailure = 6,
            Unknown = 7
        }

        internal string _eventLog;
        internal string _source;
        internal int _eventID;
        internal string _description;
        internal DateTime _timeOfEvent;
        internal int _occurrenceNumber;
        internal SeverityLevel _serverity;

        /// <summary>
        /// Name of the Event Log.
        /// </summary>
        public string EventLog
        {
            get
            {
                return _eventLog;
            }
        }

        /// <summary>
        /// Event Source.
        /// </summary>
        public string Source
        {
            get
            {
                return _source;
            }
        }

        /// <summary>
        /// Id of the Event.
        /// </summary>
        public int EventID
        {
            get
            {
                return _eventID;
            }
        }

        /// <summary>
        /// Event Description.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
        }

        /// <summary>
        /// UTC Time of when the event occurred.
        /// </summary>
        public DateTime TimeOfEvent
        {
            get
            {
                return _timeOfEvent;
            }
        }

        /// <summary>
        /// Event Severity
        /// </summary>
        public SeverityLevel Severity
        {
            get
            {
                return this._serverity;
            }
        }

        /// <summary>
        /// The number of this event occurrence.
        /// </summary>
        public int OccurrenceNumber
        {
            get
            {
                return this._occurrenceNumber;
            }
        }

        internal WindowsEvent()
        {
        }
    }
}
