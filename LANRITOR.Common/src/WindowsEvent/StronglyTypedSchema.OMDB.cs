/*
 * Defines the versioned DataTable shapes for alert and alert rule rows and fills them one row at a
 * time. Each class's GetSchema(Version) starts from the base schema and adds columns only when the
 * given version is 9.1 or higher. Each AddDataRow writes those extra columns only when the table
 * has them, so one adder serves both table shapes. Callers pass the version to the schema factory
 * and then hand the result to the matching adder; optional inputs are written as DBNull.
 */
using System;
using System.Linq;
using System.Data;

namespace LANRITOR.Common.WindowsEvent
{
    public partial class StronglyTypedSchema
    {
        public class OMDB
        {
            public class WindowsEventNT6Alert
            {
                /// <summary>
                /// Same table name as the SCDB alert table, so GetAlertTableNames also matches
                /// tables made here.
                /// </summary>
                public const string TableName = "WindowsEventNT6Alert";
                public const string WindowsEventNT6AlertGuid = "WindowsEventNT6AlertGuid";
                public const string AlertRuleID = "AlertRuleID";
                public const string DeviceID = "DeviceID";
                public const string MWWindowsEventCollectionMethod = "MWWindowsEventCollectionMethod";
                public const string TimeOfEvent = "TimeOfEvent";
                public const string EventLog = "EventLog";
                public const string EventSource = "EventSource";
                public const string EventID = "EventID";
                public const string Level = "Level";
                public const string Details = "Details";
                public const string TrackerTypeColumn = "TrackerType";

                /// <summary>
                /// Returns a fresh table on each call, so every caller gets its own column set; the
                /// versioned overload relies on this before appending.
                /// </summary>
                public static DataTable GetSchema()
                {
                    DataTable datatable = new DataTable(TableName);

                    // AddDataRow writes the GUID, rule, device and time for every row; the
                    // collection method may be DBNull.
                    datatable.Columns.Add(WindowsEventNT6AlertGuid, typeof(Guid));
                    datatable.Columns.Add(AlertRuleID, typeof(int));
                    datatable.Columns.Add(DeviceID, typeof(int));
                    datatable.Columns.Add(MWWindowsEventCollectionMethod, typeof(int));
                    datatable.Columns.Add(TimeOfEvent, typeof(DateTime));

                    DataColumn column;

                    column = new DataColumn(EventLog, typeof(string));
                    column.AllowDBNull = true;
                    datatable.Columns.Add(column);

                    column = new DataColumn(EventSource, typeof(string));
                    column.AllowDBNull = true;
                    datatable.Columns.Add(column);

                    column = new DataColumn(EventID, typeof(int));
                    column.AllowDBNull = true;
                    datatable.Columns.Add(column);

                    column = new DataColumn(Level, typeof(Int16));
                    column.AllowDBNull = true;
                    datatable.Columns.Add(column);

                    column = new DataColumn(Details, typeof(string));
                    column.AllowDBNull = true;
                    datatable.Columns.Add(column);

                    return datatable;
                }

                /// <summary>
                /// A null version gives the base schema. Version compares part by part, so 9.0.5
                /// stays below 9.1 and gets no TrackerType column, while 9.1, 9.1.0 and 10.0 all
                /// add it.
                /// </summary>
                public static DataTable GetSchema(Version omVersion)
                {
                    DataTable datatable = GetSchema();

                    if (omVersion == null)
                        return datatable;

                    if (omVersion >= new Version("9.1"))
                    {
                        datatable.Columns.Add(TrackerTypeColumn, typeof(Int16));
                    }
                    return datatable;
                }

                /// <summary>
                /// Works with either shape from GetSchema or GetSchema(Version), because only
                /// TrackerType is looked up before being written.
                /// </summary>
                public static void AddDataRow(DataTable windowsEventNT6Alert, Guid windowsEventNT6AlertGuid, int alertRuleID, int deviceID,
                    int? collectionMethod, DateTime timeOfEvent, string eventLog, string eventSource,
                    int? eventID, Int16? level, string details, TrackerType trackerType)
                {
                    DataRow datarow = windowsEventNT6Alert.NewRow();

                    datarow[WindowsEventNT6AlertGuid] = windowsEventNT6AlertGuid;
                    datarow[AlertRuleID] = alertRuleID;
                    datarow[DeviceID] = deviceID;
                    if (collectionMethod.HasValue)
                        datarow[MWWindowsEventCollectionMethod] = collectionMethod;
                    else
                        datarow[MWWindowsEventCollectionMethod] = DBNull.Value;
                    datarow[TimeOfEvent] = timeOfEvent;

                    datarow[EventLog] = eventLog;
                    if (!string.IsNullOrEmpty(eventSource))
                        datarow[EventSource] = eventSource;
                    else
                        datarow[EventSource] = DBNull.Value;

                    if( eventID.HasValue )
                        datarow[EventID] = eventID;
                    else
                        datarow[EventID] = DBNull.Value;

                    if( level.HasValue)
                        datarow[Level] = level;
                    else
                        datarow[Level] = DBNull.Value;

                    // Empty details become DBNull here, the same as a null string.
                    if( !string.IsNullOrEmpty(details) )
                        datarow[Details] = details;
                    else
                        datarow[Details] = DBNull.Value;

                    // Without this check a pre-9.1 table would make the indexer throw; with it the
                    // trackerType argument is dropped for such tables. The cast matches the Int16
                    // column.
                    if (windowsEventNT6Alert.Columns.Contains(TrackerTypeColumn))
                    {
                        datarow[TrackerTypeColumn] = (short) trackerType;
                    }

                    windowsEventNT6Alert.Rows.Add(datarow);
                }
            }

            /// <summary>
            /// Alert rule table whose criteria columns each pair a value with an Int16 operator
            /// column; the two occurrence threshold columns exist only in the versioned schema.
            /// </summary>
            public class WindowsEventNT6AlertRule
            {
                public const string TableName = "WindowsEventNT6AlertRule";
                public const string AlertRuleID = "AlertRuleID";

                public const string EventLog = "EventLog";
                public const string EventSource = "EventSource";
                public const string EventSourceOperator = "EventSourceOperator";
                public const string EventID = "EventID";
                public const string EventIDOperator = "EventIDOperator";
                public const string EventLevel = "EventLevel";
                public const string EventLevelOperator = "EventLevelOperator";
                public const string DetailsSearchOptions = "DetailsSearchOptions";
                public const string OccurrencesThreshold = "OccurrencesThreshold";
                public const string OccurrencesThresholdIntervalInMins = "OccurrencesThresholdIntervalInMins";

                public static DataTable GetSchema()
                {
                    DataTable datatable = new DataTable(TableName);

                    DataColumn column;

                    // No column here sets AllowDBNull, but its default is true, so the DBNull
                    // values AddDataRow writes are still accepted.
                    column = new DataColumn(AlertRuleID, typeof(int));
                    datatable.Columns.Add(column);

                    column = new DataColumn(EventLog, typeof(string));
                    datatable.Columns.Add(column);

                    column = new DataColumn(EventSource, typeof(string));
                    datatable.Columns.Add(column);

                    column = new DataColumn(EventSourceOperator, typeof(Int16));
                    datatable.Columns.Add(column);

                    column = new DataColumn(EventID, typeof(int));
                    datatable.Columns.Add(column);

                    column = new DataColumn(EventIDOperator, typeof(Int16));
                    datatable.Columns.Add(column);

                    column = new DataColumn(EventLevel, typeof(Int16));
                    datatable.Columns.Add(column);

                    column = new DataColumn(EventLevelOperator, typeof(Int16));
                    datatable.Columns.Add(column);

                    column = new DataColumn(DetailsSearchOptions, typeof(string));
                    datatable.Columns.Add(column);

                    return datatable;
                }

                /// <summary>
                /// Same version rule as WindowsEventNT6Alert.GetSchema(Version): null keeps the
                /// base nine columns; 9.1 or higher appends the two threshold columns, giving
                /// eleven.
                /// </summary>
                public static DataTable GetSchema(Version omVersion)
                {
                    DataTable datatable = GetSchema();

                    if (omVersion == null)
                        return datatable;

                    if (omVersion >= new Version("9.1"))
                    {
                        datatable.Columns.Add(OccurrencesThreshold, typeof(int));
                        datatable.Columns.Add(OccurrencesThresholdIntervalInMins, typeof(int));
                    }
                    return datatable;
                }

                /// <summary>
                /// The operator arguments are non-nullable and always written; the value each one
                /// pairs with may be null.
                /// </summary>
                public static void AddDataRow(DataTable windowsEventNT6AlertRule,
                    int alertRuleID, string eventLog, string eventSource, Int16 eventSourceOpertator, int? eventID, Int16 eventIDOperator,
                    Int16? eventLevel, Int16 eventLevelOperator, string detailsSearchOptions, int occurrencesThreshold, int? occurrencesThresholdIntervalInMins)
                {
                    // Every column except the two threshold ones must exist, or the DataRow
                    // indexer throws.
                    DataRow datarow = windowsEventNT6AlertRule.NewRow();

                    datarow[AlertRuleID] = alertRuleID;
                    datarow[EventLog] = eventLog;

                    // Only null maps to DBNull, so an empty event source is stored as an empty
                    // string here, unlike the alert table's adder.
                    if (eventSource != null)
                        datarow[EventSource] = eventSource;
                    else
                        datarow[EventSource] = DBNull.Value;

                    datarow[EventSourceOperator] = eventSourceOpertator;

                    if (eventID.HasValue)
                        datarow[EventID] = eventID.Value;
                    else
                        datarow[EventID] = DBNull.Value;
                    datarow[EventIDOperator] = eventIDOperator;

                    if (eventLevel.HasValue)
                        datarow[EventLevel] = eventLevel;
                    else
                        datarow[EventLevel] = DBNull.Value;
                    datarow[EventLevelOperator] = eventLevelOperator;

                    if (detailsSearchOptions != null)
                        datarow[DetailsSearchOptions] = detailsSearchOptions;
                    else
                        datarow[DetailsSearchOptions] = DBNull.Value;

                    // occurrencesThreshold is a plain int and is written as given, zero included;
                    // on a pre-9.1 table it is dropped, as is the interval below.
                    if (windowsEventNT6AlertRule.Columns.Contains(OccurrencesThreshold))
                    {
                        datarow[OccurrencesThreshold] = occurrencesThreshold;
                    }

                    if( windowsEventNT6AlertRule.Columns.Contains(OccurrencesThresholdIntervalInMins) ) 
                    {
                        // A null interval becomes DBNull, while the threshold above always gets a
                        // value.
                        if (occurrencesThresholdIntervalInMins.HasValue)
                            datarow[OccurrencesThresholdIntervalInMins] = occurrencesThresholdIntervalInMins;
                        else
                            datarow[OccurrencesThresholdIntervalInMins] = DBNull.Value;
                    }

                    windowsEventNT6AlertRule.Rows.Add(datarow);
                }
            }
        }
    }
}
