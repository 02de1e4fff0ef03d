/*
 * Holds the SCDB shapes of the alert and alert rule tables, with a factory and a row adder for
 * each, plus GetAlertTableNames for listing their table names. These shapes have no
 * version-dependent columns. The alert adder writes every value as given with no DBNull mapping,
 * while the rule adder maps null strings and missing numbers to DBNull. Both adders need a table
 * with the columns their factory creates.
 */
using System;
using System.Data;
using System.Xml.XPath;

namespace LANRITOR.Common.WindowsEvent
{
    public partial class StronglyTypedSchema
    {
        /// <summary>
        /// Returns a new two-element array each call, alert table first and rule table second, so a
        /// caller may change it freely; the names equal the OMDB classes' table names too.
        /// </summary>
        public static string[] GetAlertTableNames()
        {
            return new string[] { SCDB.WindowsEventNT6Alert.TableName, SCDB.WindowsEventNT6AlertRule.TableName };
        }

        public class SCDB
        {
            /// <summary>
            /// Alert row keyed by an int AlertLogID with no device column, unlike the OMDB alert
            /// shape that uses a GUID and DeviceID.
            /// </summary>
            public class WindowsEventNT6Alert
            {
                public const string TableName = "WindowsEventNT6Alert";
                
                public const string AlertLogID = "AlertLogID";
                public const string AlertRuleID = "AlertRuleID";
                public const string MWWindowsEventCollectionMethod = "MWWindowsEventCollectionMethod";
                public const string TimeOfEvent = "TimeOfEvent";
                
                public const string EventLog = "EventLog";
                public const string EventSource = "EventSource";
                public const string EventID = "EventID";
                public const string Level = "Level";
                public const string Details = "Details";

                /// <summary>
                /// All nine columns use the name-and-type overload and keep the default
                /// AllowDBNull.
                /// </summary>
                public static DataTable GetSchema()
                {
                    DataTable datatable = new DataTable(TableName);

                    datatable.Columns.Add(AlertLogID, typeof(int));
                    datatable.Columns.Add(AlertRuleID, typeof(int));
                    datatable.Columns.Add(MWWindowsEventCollectionMethod, typeof(int));
                    datatable.Columns.Add(TimeOfEvent, typeof(DateTime));

                    datatable.Columns.Add(EventLog, typeof(string));
                    datatable.Columns.Add(EventSource, typeof(string));
                    datatable.Columns.Add(EventID, typeof(int));
                    datatable.Columns.Add(Level, typeof(Int16));
                    datatable.Columns.Add(Details, typeof(string));

                    return datatable;
                }

                /// <summary>
                /// Every parameter is non-nullable except the strings, and each is written as
                /// given: an empty eventSource or details stays an empty string rather than DBNull.
                /// </summary>
                public static void AddDataRow(DataTable windowsEventNT6Alert, int alertLogID, int alertRuleID,
                    int collectionMethod, DateTime timeOfEvent, string eventLog, string eventSource,
                    int eventID, Int16 level, string details)
                {
                    // The row joins the table only at Rows.Add, so a failing assignment leaves the
                    // table unchanged.
                    DataRow datarow = windowsEventNT6Alert.NewRow();

                    datarow[AlertLogID] = alertLogID;
                    datarow[AlertRuleID] = alertRuleID;
                    // Non-nullable int, so this column always gets a number from this method.
                    datarow[MWWindowsEventCollectionMethod] = collectionMethod;
                    datarow[TimeOfEvent] = timeOfEvent;

                    datarow[EventLog] = eventLog;
                    datarow[EventSource] = eventSource;
                    datarow[EventID] = eventID;
                    datarow[Level] = level;
                    datarow[Details] = details;

                    windowsEventNT6Alert.Rows.Add(datarow);
                }
            }
            /// <summary>
            /// Same columns and order as the base OMDB rule schema, without the occurrence
            /// threshold columns.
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


                /// <summary>
                /// Nine columns built as DataColumn objects; none sets AllowDBNull, whose default
                /// of true lets AddDataRow store DBNull.
                /// </summary>
                public static DataTable GetSchema()
                {
                    DataTable datatable = new DataTable(TableName);

                    DataColumn column;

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
                /// Same null rules as the OMDB rule adder: null strings and a missing id or level
                /// become DBNull, while empty strings are stored as empty.
                /// </summary>
                public static void AddDataRow(DataTable windowsEventNT6AlertRule, 
                    int alertRuleID, string eventLog, string eventSource, Int16 eventSourceOpertator, int? eventID, Int16 eventIDOperator,
                    Int16? eventLevel, Int16 eventLevelOperator, string detailsSearchOptions)
                {
                    DataRow datarow = windowsEventNT6AlertRule.NewRow();

                    datarow[AlertRuleID] = alertRuleID;
                    datarow[EventLog] = eventLog;

                    if (eventSource != null)
                        datarow[EventSource] = eventSource;
                    else
                        datarow[EventSource] = DBNull.Value;

                    // Operator values are always written, even when the value they qualify is
                    // DBNull.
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

                    windowsEventNT6AlertRule.Rows.Add(datarow);
                }
            }
        }
    }

}
