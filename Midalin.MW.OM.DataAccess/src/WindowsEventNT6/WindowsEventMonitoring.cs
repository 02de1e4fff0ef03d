/*
 * Defines data classes for Windows event monitoring and a factory for alert records. Each
 * OMMonitoredEvent holds many OMCustomEvent objects, and each of those points back to its
 * monitored event. In the same way, each WindowsEventNT6AlertRule holds many WindowsEventNT6Alert
 * objects, and each alert refers back to its rule by AlertRuleID and by a navigation property.
 * WindowsEventMonitoringBookmark records, for each device and event log, the last event time and
 * the last record ID. WindowsEventNT6AlertEntity builds alert objects and turns the collection
 * method into a nullable int.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using LANRITOR.Common;
using LANRITOR.Common.WindowsEvent;
using LANRITOR.DataAccess.Sql;

namespace Midalin.MW.OM.DataAccess.WindowsEventNT6
{
    public class OMCustomEvent
    {
        public int DeviceID { get; set; }
        public int ID { get; set; }
        public int OMMonitoredEventID { get; set; }
        public bool Enabled { get; set; }

        public virtual OMMonitoredEvent OMMonitoredEvent { get; set; }
    }

    public class OMMonitoredEvent
    {
        /// <summary>
        /// Starting with an empty set lets custom events be added to a new object without a null
        /// check.
        /// </summary>
        public OMMonitoredEvent()
        {
            this.OMCustomEvents = new HashSet<OMCustomEvent>();
        }

        public int ID { get; set; }
        public int EventID { get; set; }
        public short Severity { get; set; }
        public string Log { get; set; }
        public string Source { get; set; }
        public string SearchText { get; set; }
        public int Priority { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Response { get; set; }
        public string DetailsSearchOptions { get; set; }

        public virtual ICollection<OMCustomEvent> OMCustomEvents { get; set; }
    }

    public class WindowsEventMonitoringBookmark
    {
        /// <summary>
        /// Key on both DeviceID and EventLogName, with Column Order 0 and 1, forms a composite key
        /// with DeviceID first, so there is one bookmark per device and log pair.
        /// </summary>
        [Key, Column(Order = 0)]
        public int DeviceID { get; set; }
        [Key, Column(Order = 1)]
        public string EventLogName { get; set; }
        public DateTime? LastWindowsEventTimeRecorded { get; set; }
        public long? LastWindowsEventTimeRecordedInTicks { get; set; }
        public long? LastWindowsEventRecordID { get; set; }
    }

    public class WindowsEventNT6Alert
    {
        /// <summary>
        /// The caller supplies this GUID through CreateWindowsEventNT6Alert; nothing here generates
        /// it.
        /// </summary>
        [Key]
        public Guid WindowsEventNT6AlertGuid { get; set; }
        public int AlertRuleID { get; set; }
        public int DeviceID { get; set; }
        /// <summary>
        /// Stored as an int, or null when no collection method was given.
        /// </summary>
        public int? MWWindowsEventCollectionMethod { get; set; }
        public DateTime TimeOfEvent { get; set; }
        public string EventLog { get; set; }
        public string EventSource { get; set; }
        public int? EventID { get; set; }
        public Int16? Level { get; set; }
        public string Details { get; set; }
        public Int16 TrackerType { get; set; }

        public virtual WindowsEventNT6AlertRule WindowsEventNT6AlertRule { get; set; }
    }

    public class WindowsEventNT6AlertEntity
    {
        /// <summary>
        /// Every argument is copied straight onto the new alert, except collectionMethod, which has
        /// to be converted to the int property.
        /// </summary>
        public static WindowsEventNT6Alert CreateWindowsEventNT6Alert(
            Guid windowsEventNT6AlertGuid,
            int alertRuleID,
            int deviceID,
            MWWindowsEventCollectionMethod? collectionMethod,
            DateTime timeOfEvent,
            string eventLog,
            string eventSource,
            int? eventID,
            Int16? eventLevel,
            string details,
            Int16 trackerType)
        {
            WindowsEventNT6Alert alert = new WindowsEventNT6Alert
            {
                WindowsEventNT6AlertGuid = windowsEventNT6AlertGuid,
                AlertRuleID = alertRuleID,
                DeviceID = deviceID,
                TimeOfEvent = timeOfEvent,
                EventLog = eventLog,
                TrackerType = trackerType
            };

            // For example, a null collectionMethod leaves MWWindowsEventCollectionMethod null,
            // while a set value is stored as its underlying integer through the cast.
            if (collectionMethod.HasValue)
            {
                alert.MWWindowsEventCollectionMethod = (int)collectionMethod.Value;
            }
            else
            {
                alert.MWWindowsEventCollectionMethod = null;
            }

            alert.EventSource = eventSource;
            alert.EventID = eventID;
            alert.Level = eventLevel;
            alert.Details = details;

            return alert;
        }
    }

    public class WindowsEventNT6AlertRule
    {
        /// <summary>
        /// An empty set lets alerts be attached to a newly built rule without creating the
        /// collection first.
        /// </summary>
        public WindowsEventNT6AlertRule()
        {
            this.WindowsEventNT6Alert = new HashSet<WindowsEventNT6Alert>();
        }

        [Key]
        public int AlertRuleID { get; set; }
        public string EventLog { get; set; }
        public string EventSource { get; set; }
        public Int16 EventSourceOperator { get; set; }
        public int? EventID { get; set; }
        public Int16 EventIDOperator { get; set; }
        public short? EventLevel { get; set; }
        public Int16 EventLevelOperator { get; set; }
        public string DetailsSearchOptions { get; set; }
        public int OccurrencesThreshold { get; set; }
        /// <summary>
        /// Nullable, unlike OccurrencesThreshold, so a rule can carry a threshold count without any
        /// interval.
        /// </summary>
        public int? OccurrencesThresholdIntervalInMins { get; set; }

        public virtual ICollection<WindowsEventNT6Alert> WindowsEventNT6Alert { get; set; }
    }
}
