/*
 * Reads and writes Windows event monitoring data: per-device event log bookmarks, monitor
 * definitions with their levels and sources, alert rules, raised alerts and legacy monitored
 * events. Each method except DeleteWindowsEventNT6AlertRules opens its own WindowsEventNT6Entities
 * context from EntityDbContextManager. It then materializes or saves its data and disposes the
 * context before returning, so calls share no state apart from the static logger and the Include
 * path names. Bookmarks work as a pair: SetWindowsEventLastEventTime stores the last event's time
 * both as a DateTime and as ticks, and GetWindowsEventMonitoringBookmarks reads the ticks first.
 * Alerts are added and removed through instance methods; all other members are static.
 */
using System;
using System.Data;
using System.Linq;
using log4net;
using IXTADOR.Common.DataContracts;
using LANRITOR.DataAccess.Sql;
using System.Collections.Generic;
using LANRITOR.DataAccess.Sql.Entities;
using LANRITOR.Common.WindowsEvent;
using LANRITOR.Common;

namespace Midalin.MW.OM.DataAccess.WindowsEventNT6
{
    public class WindowsEventNT6DataProvider : IWindowsEventNT6DataProvider
    {
        public const string WindowsEventNT6DataModel = "WindowsEventNT6.WindowsEventNT6Model";

        /// <summary>
        /// Logger named after this class, found by reflection on the current method's declaring
        /// type.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Navigation property names for string-based Include; each must match a property name
        /// exactly, or EF throws when the query runs.
        /// </summary>
        private const string EntityNavWindowsEventNT6MonitorLevel = "WindowsEventNT6MonitorLevel";
        private const string EntityNavWindowsEventNT6MonitorSource = "WindowsEventNT6MonitorSource";
        private const string EntityNavOMCustomEvents = "OMCustomEvents";


        /// <summary>
        /// Returns one device's bookmarks keyed by event log name, or an empty dictionary when the
        /// device has none. Rows are copied into EventBookmarkDTO objects while the context is
        /// open, so nothing returned depends on it after disposal.
        /// </summary>
        public static Dictionary<string, EventBookmarkDTO> GetWindowsEventMonitoringBookmarks(int deviceID)
        {
            Dictionary<string, EventBookmarkDTO> windowsEventMonitoringBookmarks = new Dictionary<string, EventBookmarkDTO> { };
            using (var context = EntityDbContextManager.GetDbContext<WindowsEventNT6Entities>())
            {
                var winEventMonitoringBookmarks = context.WindowsEventMonitoringBookmarks.Where(d => d.DeviceID == deviceID).ToList();
                foreach (var winEventMonitoringBookmark in winEventMonitoringBookmarks)
                {
                    EventBookmarkDTO eventBookmarkDTO = new EventBookmarkDTO();

                    // Ticks win when present; otherwise the DateTime column is used as is, null
                    // included. A row saved with a time holds both values, so the tick value is
                    // the one read back, and new DateTime(ticks) gives a Kind of Unspecified.
                    eventBookmarkDTO.LastCollectTime = winEventMonitoringBookmark.LastWindowsEventTimeRecordedInTicks != null
                        ? new DateTime((long)winEventMonitoringBookmark.LastWindowsEventTimeRecordedInTicks)
                        : winEventMonitoringBookmark.LastWindowsEventTimeRecorded != null
                        ? winEventMonitoringBookmark.LastWindowsEventTimeRecorded : null;

                    // The record ID passes through, and null stays null.
                    eventBookmarkDTO.LastRecordID = winEventMonitoringBookmark.LastWindowsEventRecordID != null
                        ? (long)winEventMonitoringBookmark.LastWindowsEventRecordID : (long?)null;

                    // Dictionary.Add throws ArgumentException if two rows of the device share an
                    // event log name, so the DeviceID and EventLogName pair must stay unique.
                    windowsEventMonitoringBookmarks.Add(winEventMonitoringBookmark.EventLogName, eventBookmarkDTO);
                }
            }

            return windowsEventMonitoringBookmarks;
        }
        /// <summary>
        /// Upserts the bookmark for one device and log. It finds the row by DeviceID and
        /// EventLogName, creates it if missing or otherwise overwrites its time and record ID, then
        /// saves once.
        /// </summary>
        public static void SetWindowsEventLastEventTime(int deviceID, string eventLogName, DateTime? lastWindowsEventTimeRecorded, long? lastWindowsEventRecordID)
        {        
            using (var context = EntityDbContextManager.GetDbContext<WindowsEventNT6Entities>())
            {
                var eventBookmark = context.WindowsEventMonitoringBookmarks.Where(
                    bookmark => bookmark.DeviceID == deviceID && bookmark.EventLogName == eventLogName).FirstOrDefault();

                if (eventBookmark == null)
                {
                    WindowsEventMonitoringBookmark newEventBookmark = new WindowsEventMonitoringBookmark();
                    newEventBookmark.DeviceID = deviceID;
                    newEventBookmark.EventLogName = eventLogName;
                    newEventBookmark.LastWindowsEventTimeRecorded = lastWindowsEventTimeRecorded;
                    // Ticks are filled only for a non-null time; a row created with a null time
                    // has no ticks, so GetWindowsEventMonitoringBookmarks falls back to the
                    // DateTime column.
                    if (lastWindowsEventTimeRecorded != null)
                    {
                        newEventBookmark.LastWindowsEventTimeRecordedInTicks = ((DateTime)lastWindowsEventTimeRecorded).Ticks;
                    }
                    newEventBookmark.LastWindowsEventRecordID = lastWindowsEventRecordID;

                    context.WindowsEventMonitoringBookmarks.Add(newEventBookmark);
                }
                else
                {
                    eventBookmark.LastWindowsEventTimeRecorded = lastWindowsEventTimeRecorded;
                    if (lastWindowsEventTimeRecorded != null)
                    {
                        eventBookmark.LastWindowsEventTimeRecordedInTicks = ((DateTime)lastWindowsEventTimeRecorded).Ticks;
                    }
                    eventBookmark.LastWindowsEventRecordID = lastWindowsEventRecordID;
                }

                // One SaveChanges commits either the insert or the tracked changes to the existing
                // row.
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Loads one monitor with its levels and sources eagerly included, so they are in memory
        /// before the context is disposed; returns null when no monitor has the ID.
        /// </summary>
        public static WindowsEventNT6Monitor GetWindowsEventNT6Monitor(int windowsEventNT6MonitorID)
        {
            WindowsEventNT6Monitor windowsEventNT6Monitor = null;

            using (var context = EntityDbContextManager.GetDbContext<WindowsEventNT6Entities>())
            {
                windowsEventNT6Monitor =
                    context.WindowsEventNT6Monitor
                    .Include(EntityNavWindowsEventNT6MonitorLevel)
                    .Include(EntityNavWindowsEventNT6MonitorSource)
                    .Where(m => m.WindowsEventNT6MonitorID == windowsEventNT6MonitorID)
                    .FirstOrDefault();
            }

            return windowsEventNT6Monitor;
        }

        /// <summary>
        /// Builds the alert through WindowsEventNT6AlertEntity.CreateWindowsEventNT6Alert and
        /// inserts it in one save; trackerType is stored as its short value.
        /// </summary>
        public void AddWindowsEventNT6Alert(Guid windowsEventNT6AlertGuid, int alertRuleID, int deviceID, MWWindowsEventCollectionMethod? collectionMethod, DateTime timeOfEvent, string eventLog, string eventSource, int? eventID, short? eventLevel, string details, TrackerType trackerType)
        {
            using (var context = EntityDbContextManager.GetDbContext<WindowsEventNT6Entities>())
            {
                var windowsEventNT6Alert = WindowsEventNT6AlertEntity.CreateWindowsEventNT6Alert(windowsEventNT6AlertGuid, alertRuleID, deviceID, collectionMethod, timeOfEvent, eventLog, eventSource, eventID, eventLevel, details, (short)trackerType);
                context.WindowsEventNT6Alert.Add(windowsEventNT6Alert);
                context.SaveChanges();
            }
        }

        public void DeleteWindowsEventNT6Alert(int alertRuleID, int deviceID, MWWindowsEventCollectionMethod collectionMethod, string eventLog, string eventSource, int eventID, short eventLevel)
        {
            using (var context = EntityDbContextManager.GetDbContext<WindowsEventNT6Entities>())
            {
                // A row is deleted only when all seven values match; collectionMethod is compared
                // as its int value.
                var winEventAlertsToDelete = context.WindowsEventNT6Alert.Where(winAlert => winAlert.AlertRuleID == alertRuleID && 
                                                                                winAlert.DeviceID == deviceID && 
                                                                                winAlert.MWWindowsEventCollectionMethod == (int)collectionMethod &&
                                                                                winAlert.EventLog == eventLog  &&
                                                                                winAlert.EventSource == eventSource &&
                                                                                winAlert.EventID == eventID &&
                                                                                winAlert.Level == eventLevel).ToList();

                foreach (var winEventAlert in winEventAlertsToDelete)
                {
                    context.WindowsEventNT6Alert.Remove(winEventAlert);
                    // Saving inside the loop commits each removal separately, so a failure partway
                    // through leaves the earlier rows already deleted.
                    context.SaveChanges();
                }
            }

        }

        /// <summary>
        /// Removes every alert for a rule, device and log, whatever its source, event ID, level or
        /// collection method, saving after each removal.
        /// </summary>
        public void DeleteWindowsEventNT6AlertWithThresholdDefined(int alertRuleID, int deviceID, string eventLog)
        {
            using (var context = EntityDbContextManager.GetDbContext<WindowsEventNT6Entities>())
            {
                var winEventAlertsToDelete = context.WindowsEventNT6Alert.Where(winAlert => winAlert.AlertRuleID == alertRuleID &&
                                                                                winAlert.DeviceID == deviceID && 
                                                                                winAlert.EventLog == eventLog).ToList();

                foreach (var winEventAlert in winEventAlertsToDelete)
                {
                    if (winEventAlert != null)
                    {
                        context.WindowsEventNT6Alert.Remove(winEventAlert);
                        context.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the rule with the given ID, or null when none exists.
        /// </summary>
        public static WindowsEventNT6AlertRule GetWindowsEventNT6AlertRule(int alertRuleID)
        {
            WindowsEventNT6AlertRule windowsEventNT6AlertRule = null;

            using (var context = EntityDbContextManager.GetDbContext<WindowsEventNT6Entities>())
            {
                windowsEventNT6AlertRule =
                    context.WindowsEventNT6AlertRule
                    .Where(r => r.AlertRuleID == alertRuleID)
                    .FirstOrDefault();
            }

            return windowsEventNT6AlertRule;
        }

        /// <summary>
        /// Returns every alert recorded under a rule; the list is empty when there are none.
        /// </summary>
        public static List<WindowsEventNT6Alert> GetWindowsEventNT6AlertRuleAlertedConditions(int alertRuleID)
        {
            List<WindowsEventNT6Alert> windowsEventNT6Alerts = new List<WindowsEventNT6Alert>();

            using (var context = EntityDbContextManager.GetDbContext<WindowsEventNT6Entities>())
            {
                windowsEventNT6Alerts =
                    context.WindowsEventNT6Alert
                    .Where(a => a.AlertRuleID == alertRuleID)
                    .ToList();
            }

            return windowsEventNT6Alerts;
        }

        /// <summary>
        /// Loads all alert rules into memory in one query.
        /// </summary>
        public static List<WindowsEventNT6AlertRule> GetWindowsEventNT6AlertRules()
        {
            List<WindowsEventNT6AlertRule> windowsEventNT6AlertRules = new List<WindowsEventNT6AlertRule>();

            using (var context = EntityDbContextManager.GetDbContext<WindowsEventNT6Entities>())
            {
                windowsEventNT6AlertRules =
                    context.WindowsEventNT6AlertRule
                    .ToList();
            }

            return windowsEventNT6AlertRules;
        }


        public static void DeleteWindowsEventNT6AlertRules()
        {
            // Deletes every WindowsEventNT6AlertRule row with a plain SQL statement through
            // SqlHelperGeneric rather than an EF context, so no context's tracked entities see the
            // change.
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("Delete from WindowsEventNT6AlertRule"), -1);
        }

        /// <summary>
        /// Builds one LegacyEventMonitorDTO per monitored event that has a custom event. The device
        /// and enabled flag come from the custom event; the log, source, event ID, severity and
        /// search options come from the monitored event.
        /// </summary>
        public static List<LegacyEventMonitorDTO> GetLegacyEventMonitorDTOs()
        {
            List<LegacyEventMonitorDTO> retVal = new List<LegacyEventMonitorDTO>();
            using (var context = EntityDbContextManager.GetDbContext<WindowsEventNT6Entities>())
            {
                // The projection carries the OMCustomEvents collection along with the scalar
                // columns, so the custom events load in the same query and stay usable after
                // ToList.
                var omMonitoredEvents = context.OMMonitoredEvents.Include(EntityNavOMCustomEvents).Select(omMonitoredEvent =>
                                                                new
                                                                {
                                                                    omMonitoredEvent.OMCustomEvents,
                                                                    OMMonitoredEventID = omMonitoredEvent.ID,
                                                                    omMonitoredEvent.Log,
                                                                    omMonitoredEvent.Source,
                                                                    omMonitoredEvent.EventID,
                                                                    omMonitoredEvent.Severity,
                                                                    omMonitoredEvent.DetailsSearchOptions
                                                                }).ToList();

                //OMCustomevent Enabled maps to Monitoring Rule Enabled, and OMCustomEvent.DeviceID maps to Monitoring Rule EntityID
                foreach (var omMonitoredEvent in omMonitoredEvents)
                {
                    // Only the first custom event is used; the collection has no ordering, so when
                    // there are several the one chosen is not fixed.
                    OMCustomEvent omCustomEvent = omMonitoredEvent.OMCustomEvents.FirstOrDefault();
                    if (omCustomEvent == null)
                    {
                        // A monitored event without a custom event is logged at debug level and
                        // left out of the result.
                        logger.DebugFormat("OMMonitoredEventID: {0} did not have an associated OMCustomEvent record, this monitor will not run!", omMonitoredEvent.OMMonitoredEventID);
                    }
                    else
                    {
                        retVal.Add(new LegacyEventMonitorDTO(deviceID: omCustomEvent.DeviceID, omMonitoredEventID: omMonitoredEvent.OMMonitoredEventID, enabled: omCustomEvent.Enabled, eventLog: omMonitoredEvent.Log,
                            eventSource: omMonitoredEvent.Source, eventID: omMonitoredEvent.EventID, eventSeverity: omMonitoredEvent.Severity, detailSearchOptions: omMonitoredEvent.DetailsSearchOptions));
                    }
                }


            }

            return retVal;
        }
    }
}
