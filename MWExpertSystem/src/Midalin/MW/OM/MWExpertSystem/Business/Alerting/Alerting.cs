using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using log4net;
using LANRITOR.Common;
using LANRITOR.Common.Alerting.OccurrenceTracking;
using LANRITOR.Common.Alerting.WindowsEventNT6;
using LANRITOR.Common.AttributeBasedAlert;
using LANRITOR.Common.WindowsEvent;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.DataAccess.Alerting;
using Midalin.MW.OM.DataAccess.WindowsEventNT6;
using Midalin.MW.SCInterface.RmmAgent.Monitoring.WindowsEventNT6;
using AttributesBasedAlertSchema = LANRITOR.Common.AttributeBasedAlert.StronglyTypedSchema;
using WindowsEventSchema = LANRITOR.Common.WindowsEvent.StronglyTypedSchema;

namespace Midalin.MW.OM.MWExpertSystem.Business.Alerting
{
    public static class Entry
    {
        public static void Main()
        {
            AlertFactory.Instance().Start();
            AlertFactory.Instance().SynchronizeAlertSubjects();
        }
    }

    /// <summary>
    /// The on-site manager's alerting engine: checks the monitored data points and Windows events
    /// against the stored alert rules, counts the matches of a rule with an occurrence threshold
    /// per device or site, and puts each alert raised into AlertBuffer for the Service Center.
    /// </summary>
    public class AlertFactory : ModuleManager<AlertFactory>
    {
        private readonly IOccurrenceTrackerDataProvider occurrenceDataProvider = new OccurrenceTrackerDataProvider();
        private readonly IWindowsEventNT6DataProvider windowsEventNT6DataProvider = new WindowsEventNT6DataProvider();
        private readonly Dictionary<int, OccurrenceTracker> trackers = new Dictionary<int, OccurrenceTracker>();
        private Dictionary<int, AlertTypeDTO> alertTypes = new Dictionary<int, AlertTypeDTO>();
        private List<AlertRuleDTO> alertRules = new List<AlertRuleDTO>();
        private Dictionary<int, WindowsEventNT6AlertRuleDTO> windowsEventNT6AlertRules = new Dictionary<int, WindowsEventNT6AlertRuleDTO>();

        /// <summary>
        /// Reloads the alert types (their subject and source) and the alert rules from the
        /// database; a rule deleted or gone since loses its tracker and its stored occurrences.
        /// </summary>
        public void SynchronizeAlertSubjects()
        {
            Requested("synchronization of alert subjects");
            Dictionary<int, AlertTypeDTO> types = AlertTypeUtil.GetNonLegacyAlertTypes().ToDictionary(t => t.AlertTypeID);
            List<AlertRuleDTO> rules = AlertRuleUtil.GetAlertRules().Where(r => !r.Specification.Deleted).ToList();
            Dictionary<int, WindowsEventNT6AlertRuleDTO> eventRules = WindowsEventNT6DataProvider.GetWindowsEventNT6AlertRules().ToDictionary(r => r.AlertRuleID, ToAlertRuleDTO);

            lock (trackers)
            {
                alertTypes = types;
                alertRules = rules;
                windowsEventNT6AlertRules = eventRules;
                foreach (int alertRuleID in trackers.Keys.ToList())
                {
                    if (!rules.Any(r => r.Specification.AlertRuleID == alertRuleID) && !eventRules.ContainsKey(alertRuleID))
                    {
                        trackers[alertRuleID].PurgeOccurrenceData();
                        trackers.Remove(alertRuleID);
                    }
                }
            }
            logger.InfoFormat("Alert subjects synchronized: {0} alert types, {1} attribute-based rules, {2} Windows event rules", types.Count, rules.Count, eventRules.Count);
        }

        /// <summary>
        /// A monitored data point of an attribute-based alert type on a device or site. Each rule
        /// of the type that it meets counts one occurrence; the rule raises its alert when the
        /// occurrences reach its threshold within its interval (at once when it has none).
        /// </summary>
        public void ProcessDataPoint(AlertType alertType, int objectID, DateTime timeInUtc, List<DataPointAttributeData> attributes)
        {
            List<AlertRuleDTO> rules;
            AlertTypeDTO type;
            lock (trackers)
            {
                rules = alertRules.Where(r => r.Specification.AlertType == alertType).ToList();
                alertTypes.TryGetValue((int)alertType, out type);
            }
            foreach (AlertRuleDTO rule in rules)
            {
                if (!IsRuleMet(rule.Specification, type, attributes))
                    continue;
                OccurrenceTracker.CheckThresholdResult result;
                if (!IsThresholdReached(rule.Specification.AlertRuleID, rule.OccurrenceThreshold, objectID, timeInUtc, 1, out result))
                    continue;

                DataSet alert = new DataSet();
                alert.Tables.Add(AttributesBasedAlertSchema.AttributesBasedRaiseAlert.GetAttributesBasedRaiseAlertTable(rule.Specification.AlertID, objectID,
                    (type != null && type.AlertSourceType.HasValue ? type.AlertSourceType.Value : AlertSourceType.Device).ToString()));
                DataTable ruleAttributes = AttributesBasedAlertSchema.AttributesBasedRaiseAlert.GetAttributesBasedRaiseAlertRuleSchema(alertType);
                AttributesBasedAlertSchema.AttributesBasedRaiseAlert.AddAttributesToAttributesBasedRaiseAlertRuleTable(ref ruleAttributes, rule.Specification.AlertRuleID, objectID, attributes);
                alert.Tables.Add(ruleAttributes);
                logger.InfoFormat("Alert raised: AlertRuleID {0}, {1} {2}", rule.Specification.AlertRuleID, alertType, objectID);
                AlertBuffer.Instance.Add(alert);
            }
        }

        /// <summary>
        /// Windows events collected from the devices (ProcessWindowsEventNT6CommandData); an event
        /// that matches a Windows event rule counts its occurrences, and the rule raises its alert
        /// when they reach its threshold. The alert is also kept in WindowsEventNT6Alert.
        /// </summary>
        public void ProcessWindowsEventNT6(IEnumerable<WindowsEventNT6DataPoint> dataPoints)
        {
            Dictionary<int, WindowsEventNT6AlertRuleDTO> rules;
            lock (trackers)
            {
                rules = windowsEventNT6AlertRules;
            }
            foreach (WindowsEventNT6DataPoint dataPoint in dataPoints.OrderBy(d => d.EventData.TimeWritten))
            {
                WindowsEventNT6DataPoint.DataPoint ev = dataPoint.EventData;
                foreach (KeyValuePair<int, WindowsEventNT6AlertRuleDTO> rule in rules)
                {
                    if (!IsRuleMet(rule.Value, ev))
                        continue;
                    OccurrenceTracker.CheckThresholdResult result;
                    if (!IsThresholdReached(rule.Key, rule.Value.AlertRuleOccurrenceThreshold, dataPoint.DeviceID, ev.TimeWritten.ToUniversalTime(), dataPoint.Count, out result))
                        continue;

                    TrackerType trackerType = default(TrackerType);
                    windowsEventNT6DataProvider.AddWindowsEventNT6Alert(Guid.NewGuid(), rule.Key, dataPoint.DeviceID, ev.MWCollectionMethod, ev.TimeWritten, ev.Log, ev.Source, ev.EventID, ev.Level, ev.Message, trackerType);
                    DataTable raise = WindowsEventSchema.WindowsEventNT6RaiseAlert.GetOMWindowsEventNT6RaiseAlertSchema((int)AlertType.WindowsEventNT6, rule.Key, dataPoint.DeviceID);
                    AlertRuleOccurrenceThresholdDefinition threshold = rule.Value.AlertRuleOccurrenceThreshold;
                    WindowsEventSchema.WindowsEventNT6RaiseAlert.AddOMWindowsEventNT6RaiseAlertRow(ref raise, rule.Key, dataPoint.DeviceID, DateTime.UtcNow, ev.TimeWritten.ToUniversalTime(),
                        ev.Log, ev.Source, ev.EventID, ev.Level, ev.MWCollectionMethod, ev.Message,
                        threshold != null ? threshold.OccurrencesThreshold : (int?)null, threshold != null ? threshold.OccurrencesThresholdIntervalInMins : (int?)null,
                        result != null ? result.FirstOccurrence : (DateTime?)null, result != null ? result.LastOccurrence : (DateTime?)null,
                        rule.Value.ToXmlString(), SearchOptions.ToXmlString(rule.Value.EventDetailsSearchOptions), trackerType);
                    DataSet alert = new DataSet();
                    alert.Tables.Add(raise);
                    logger.InfoFormat("Alert raised: Windows event AlertRuleID {0}, device {1}, event {2} of {3}", rule.Key, dataPoint.DeviceID, ev.EventID, ev.Source);
                    AlertBuffer.Instance.Add(alert);
                }
            }
        }

        /// <summary>
        /// Each rule attribute that the data point also carries must be met: a key attribute of the
        /// alert type (one with a KeyIndex, naming the subject, e.g. the counter) must be equivalent;
        /// any other number is a limit the data point's value reaches (at or over it), any other
        /// value must be equivalent.
        /// </summary>
        private static bool IsRuleMet(AlertRuleSpecification rule, AlertTypeDTO type, List<DataPointAttributeData> attributes)
        {
            foreach (AlertRuleAttribute ruleAttribute in rule.Attributes)
            {
                DataPointAttributeData data = attributes.FirstOrDefault(a => a.Name == ruleAttribute.Name);
                if (data == null)
                    continue;
                object limit = AttributesBasedAlertingUtil.ConvertAttributeValueFromDbType(ruleAttribute.Value, ruleAttribute.DataType);
                bool key = type != null && type.AlertAttributes.Any(a => a.AlertAttributeTypeID == ruleAttribute.AlertAttributeTypeID && a.KeyIndex.HasValue);
                if (!key && limit is IComparable && !(limit is bool) && !(limit is char) && !(limit is DateTime) && limit.GetType().IsPrimitive)
                {
                    object value = AttributesBasedAlertingUtil.ConvertAttributeValueFromDbType(data.Value, ruleAttribute.DataType);
                    if (value == null || ((IComparable)value).CompareTo(limit) < 0)
                        return false;
                }
                else if (!ruleAttribute.EquivalentTo(new AlertRuleAttribute(rule.AlertRuleID, ruleAttribute.AlertAttributeTypeID, data.Name, ruleAttribute.DataType, data.Value)))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsRuleMet(WindowsEventNT6AlertRuleDTO rule, WindowsEventNT6DataPoint.DataPoint ev)
        {
            if (!string.Equals(rule.EventLog, ev.Log, StringComparison.OrdinalIgnoreCase))
                return false;
            if (rule.EventSourceOperator != WindowsEventOperatorOption.AnyInMonitor
                && new EventSourceExpression(rule.EventSource).IsSourceInEventSources(ev.Source) != (rule.EventSourceOperator == WindowsEventOperatorOption.Equal))
                return false;
            if (rule.EventIDOperator != WindowsEventOperatorOption.AnyInMonitor
                && new EventIDExpression(rule.EventID.ToString()).IsValueInEventIDExpression(ev.EventID) != (rule.EventIDOperator == WindowsEventOperatorOption.Equal))
                return false;
            if (rule.EventLevelOperator != WindowsEventOperatorOption.AnyInMonitor
                && ((short)rule.EventLevel == ev.Level) != (rule.EventLevelOperator == WindowsEventOperatorOption.Equal))
                return false;
            return rule.EventDetailsSearchOptions == null || rule.EventDetailsSearchOptions.IsMatch(ev.Message ?? string.Empty);
        }

        /// <summary>
        /// True once per round of the rule's number of occurrences within its interval, or at
        /// every occurrence of a rule without a threshold.
        /// </summary>
        private bool IsThresholdReached(int alertRuleID, AlertRuleOccurrenceThresholdDefinition threshold, int objectID, DateTime timeInUtc, int count, out OccurrenceTracker.CheckThresholdResult result)
        {
            result = null;
            if (threshold == null)
                return true;

            OccurrenceTracker tracker;
            lock (trackers)
            {
                if (!trackers.TryGetValue(alertRuleID, out tracker))
                {
                    tracker = occurrenceDataProvider.GetOccurrenceTracker(alertRuleID, new AlertOccurrenceThresholdDefinition(threshold.OccurrencesThreshold, TimeSpan.FromMinutes(threshold.OccurrencesThresholdIntervalInMins)));
                    trackers[alertRuleID] = tracker;
                }
            }
            bool isMultipleOfThreshold;
            result = tracker.TrackAndCheckThreshold(objectID, new OccurrenceTracker.OccurrenceInstance(timeInUtc, Math.Max(count, 1)), out isMultipleOfThreshold);
            return result != null && isMultipleOfThreshold;
        }

        private static WindowsEventNT6AlertRuleDTO ToAlertRuleDTO(WindowsEventNT6AlertRule rule)
        {
            return new WindowsEventNT6AlertRuleDTO(rule.EventLog, rule.EventSource, (WindowsEventOperatorOption)rule.EventSourceOperator,
                rule.EventID, (WindowsEventOperatorOption)rule.EventIDOperator, (MWWindowsEventNT6Level?)rule.EventLevel, (WindowsEventOperatorOption)rule.EventLevelOperator,
                SearchOptions.FromXmlString(rule.DetailsSearchOptions),
                rule.OccurrencesThresholdIntervalInMins.HasValue ? new AlertRuleOccurrenceThresholdDefinition(rule.OccurrencesThreshold, rule.OccurrencesThresholdIntervalInMins.Value) : null);
        }
    }

    /// <summary>
    /// The alerts raised and not yet sent: one DataSet an alert, holding the raise-alert tables of
    /// StronglyTypedSchema. The communication module takes them for the Service Center.
    /// </summary>
    public class AlertBuffer
    {
        public static readonly AlertBuffer Instance = new AlertBuffer();

        private readonly List<DataSet> alerts = new List<DataSet>();

        public void Add(DataSet alert)
        {
            lock (alerts)
            {
                alerts.Add(alert);
            }
        }

        /// <summary>
        /// Hands over the alerts raised since the last call and empties the buffer.
        /// </summary>
        public List<DataSet> TakeAlerts()
        {
            lock (alerts)
            {
                List<DataSet> taken = new List<DataSet>(alerts);
                alerts.Clear();
                return taken;
            }
        }
    }

    /// <summary>
    /// Translates the search options of the stored monitor and alert rules once, on the first
    /// start after an upgrade: a search kept as its plain text becomes the SearchOptions XML the
    /// rules read now, with the defaults of a plain search (contains, any case, no whole word, no
    /// regular expression).
    /// </summary>
    public static class MonitoringAlertRulesTranslation
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(MonitoringAlertRulesTranslation));

        public static void TranslateAllRules()
        {
            int translated = 0;
            using (var context = LANRITOR.DataAccess.Sql.Entities.EntityDbContextManager.GetDbContext<WindowsEventNT6Entities>())
            {
                foreach (OMMonitoredEvent monitor in context.OMMonitoredEvents.Where(m => m.DetailsSearchOptions == null && m.SearchText != null && m.SearchText != ""))
                {
                    monitor.DetailsSearchOptions = Translate(monitor.SearchText);
                    translated++;
                }
                foreach (WindowsEventNT6AlertRule rule in context.WindowsEventNT6AlertRule.Where(r => r.DetailsSearchOptions != null && r.DetailsSearchOptions != ""))
                {
                    if (!IsSearchOptionsXml(rule.DetailsSearchOptions))
                    {
                        rule.DetailsSearchOptions = Translate(rule.DetailsSearchOptions);
                        translated++;
                    }
                }
                context.SaveChanges();
            }

            DataSet attributes = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(
                "SELECT AlertRuleID, AlertAttributeTypeID, Value FROM AlertRuleAttribute WHERE Name LIKE '%SearchOptions%' AND DataType = 'string'"));
            foreach (DataRow row in attributes.Tables[0].Rows)
            {
                string value = row["Value"] as string;
                if (string.IsNullOrEmpty(value) || IsSearchOptionsXml(value))
                    continue;
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(
                    "UPDATE AlertRuleAttribute SET Value = @value WHERE AlertRuleID = @alertRuleID AND AlertAttributeTypeID = @alertAttributeTypeID",
                    SqlHelperGeneric.CreateDbParameter("@value", Translate(value)),
                    SqlHelperGeneric.CreateDbParameterInt("@alertRuleID", Convert.ToInt32(row["AlertRuleID"])),
                    SqlHelperGeneric.CreateDbParameterInt("@alertAttributeTypeID", Convert.ToInt32(row["AlertAttributeTypeID"]))));
                translated++;
            }
            logger.InfoFormat("Search options of {0} monitor and alert rules translated", translated);
        }

        private static bool IsSearchOptionsXml(string searchOptions)
        {
            return searchOptions.TrimStart().StartsWith("<");
        }

        private static string Translate(string searchText)
        {
            return new SearchOptions(searchText, true, false, false, false, false).ToXmlString();
        }
    }
}
