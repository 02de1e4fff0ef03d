/*
 * Builds the in-memory DataTable shapes used for Windows event alert data and raised alerts, and
 * fills them one row at a time. Each nested class pairs a schema factory with a row adder that
 * writes by the same column-name constants. A row adder should therefore receive a table made by
 * its own factory: writing to a column the table lacks makes the DataRow indexer throw. Optional
 * inputs become DBNull rather than being skipped. The raise-alert adder also accepts tables that
 * lack the occurrence, XML or TrackerType columns, and DoesDataTableContainOccurrenceInfo tells a
 * caller which shape it holds.
 */
using System;
using System.Data;

namespace LANRITOR.Common.WindowsEvent
{
    public partial class StronglyTypedSchema
    {
        public class WindowsEventNT6AlertDataTable
        {
            public const string TableName = "WindowsEventNT6AlertData";

            public const string EventLog = "EventLog";
            public const string EventSource = "EventSource";
            public const string EventID = "EventID";
            public const string EventLevel = "EventLevel";
            public const string MWCollectionMethod = "MWCollectionMethod";
            public const string TrackerTypeColumn = "TrackerType";

            /// <summary>
            /// Column order here is the order of each row's ItemArray; EventLog and TrackerType use
            /// the name-and-type overload, while the other four columns are created first and then
            /// added.
            /// </summary>
            public static DataTable GetSchema()
            {
                DataTable datatable = new DataTable(TableName);

                datatable.Columns.Add(EventLog, typeof(string));

                DataColumn column;

                column = new DataColumn(EventSource, typeof(string));
                // AllowDBNull is set on these columns so the DBNull values AddDataRow writes for
                // missing inputs are accepted.
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                column = new DataColumn(EventID, typeof(int));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                column = new DataColumn(EventLevel, typeof(short));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                column = new DataColumn(MWCollectionMethod, typeof(int));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                datatable.Columns.Add(TrackerTypeColumn, typeof(Int16));

                return datatable;
            }

            /// <summary>
            /// Expects a table from GetSchema, or any table with these six columns; the new row is
            /// appended, so calling twice adds two rows.
            /// </summary>
            public static void AddDataRow(DataTable windowsEventNT6AlertDataTable, string eventLog, string eventSource,
                int? eventID, Int16? eventLevel,
                MWWindowsEventCollectionMethod? collectionMethod, TrackerType trackerType)
            {
                // NewRow gives a row with this table's columns that is not yet in its Rows;
                // nothing is stored until Rows.Add at the end, so an exception on the way leaves
                // the table unchanged.
                DataRow datarow = windowsEventNT6AlertDataTable.NewRow();

                datarow[EventLog] = eventLog;

                // Empty and null sources both become DBNull, so a stored empty string never
                // appears in this column.
                if (!string.IsNullOrEmpty(eventSource))
                    datarow[EventSource] = eventSource;
                else
                    datarow[EventSource] = DBNull.Value;

                // A nullable with a value boxes to its plain int, so the int column receives an
                // int, not a Nullable.
                if (eventID.HasValue)
                    datarow[EventID] = eventID;
                else
                    datarow[EventID] = DBNull.Value;

                if (eventLevel.HasValue)
                    datarow[EventLevel] = eventLevel;
                else
                    datarow[EventLevel] = DBNull.Value;

                // The enum is cast to int to match the int column type.
                if (collectionMethod.HasValue)
                    datarow[MWCollectionMethod] = (int)collectionMethod.Value;
                else
                    datarow[MWCollectionMethod] = DBNull.Value;

                // Cast to short because the TrackerType column is Int16; unlike the other values
                // this one has no null case.
                datarow[TrackerTypeColumn] = (short)trackerType;

                // Rows.Add attaches the row to the table passed in; the method returns nothing, so
                // callers read the new row back from that table.
                windowsEventNT6AlertDataTable.Rows.Add(datarow);
            }
        }
        /// <summary>
        /// Schema and row adder for a raised alert: alert rule, device, times and event fields,
        /// plus optional occurrence data, rule description XML and TrackerType.
        /// </summary>
        public class WindowsEventNT6RaiseAlert
        {
            public const string TableName = "WindowsEventNT6RaiseAlert";

            public const string AlertRuleID = "AlertRuleID";
            public const string DeviceID = "DeviceID";
            public const string TimeOfAlert = "Time";    
            public const string TimeOfEvent = "TimeOfEvent";

            public const string EventLog = "EventLog";
            public const string EventSource = "EventSource";
            public const string EventID = "EventID";
            public const string EventLevel = "EventLevel";
            public const string EventDetails = "EventDetails";
            public const string MWWindowsEventCollectionMethod = "MWWindowsEventCollectionMethod";

            public const string AlertRuleDescriptionXml = "AlertRuleDescriptionXml";
            public const string AlertRuleDetailsSearchOptionsXml = "AlertRuleDetailsSearchOptionsXml";
            public const string TrackerTypeColumn = "TrackerType";

            /// <summary>
            /// The three ids go into the table name, so alertID 7, alertRuleID 12 and deviceID 3
            /// give WindowsEventNT6RaiseAlert_7_12_3; alertID is used only there, not stored in any
            /// column.
            /// </summary>
            public static DataTable GetOMWindowsEventNT6RaiseAlertSchema(int alertID, int alertRuleID, int deviceID)
            {
                DataTable datatable = new DataTable(TableName + string.Format("_{0}_{1}_{2}", alertID, alertRuleID, deviceID ));
               
                datatable.Columns.Add(AlertRuleID, typeof(int));
                datatable.Columns.Add(DeviceID, typeof(int));
                datatable.Columns.Add(TimeOfAlert, typeof(DateTime));
                // DateTimeMode is set right after each column is added, while the table has no
                // rows; only these two columns get Utc mode, and the FirstEventOccurrence and
                // LastEventOccurrence columns below keep the default mode.
                datatable.Columns[TimeOfAlert].DateTimeMode = DataSetDateTime.Utc;
                datatable.Columns.Add(TimeOfEvent, typeof(DateTime));
                datatable.Columns[TimeOfEvent].DateTimeMode = DataSetDateTime.Utc;
                datatable.Columns.Add(EventLog, typeof(string));

                DataColumn column;

                column = new DataColumn(EventSource, typeof(string));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                column = new DataColumn(EventID, typeof(int));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                column = new DataColumn(EventLevel, typeof(Int16));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                column = new DataColumn(MWWindowsEventCollectionMethod, typeof(int));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                column = new DataColumn(EventDetails, typeof(string));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                // The occurrence column names are inline literals and must stay in step with the
                // same strings in AddOMWindowsEventNT6RaiseAlertRow and
                // DoesDataTableContainOccurrenceInfo.
                column = new DataColumn("EventOccurrencesCount", typeof(int));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                column = new DataColumn("EventOccurrencesIntervalInMins", typeof(int));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                column = new DataColumn("FirstEventOccurrence", typeof(DateTime));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                column = new DataColumn("LastEventOccurrence", typeof(DateTime));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                column = new DataColumn(AlertRuleDescriptionXml, typeof(string));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                column = new DataColumn(AlertRuleDetailsSearchOptionsXml, typeof(string));
                column.AllowDBNull = true;
                datatable.Columns.Add(column);

                datatable.Columns.Add(TrackerTypeColumn, typeof(Int16));

                return datatable;
            }
            /// <summary>
            /// Adds a row. The ref is not reassigned here. Optional columns are
            /// written only if present, so tables missing them still accept rows.
            /// </summary>
            public static void AddOMWindowsEventNT6RaiseAlertRow(ref DataTable omWindowsEventNT6RaiseAlert,
                int alertRuleID, int deviceID, DateTime timeOfAlert, DateTime timeOfEvent,
                string eventLog, string eventSource, int? eventID, Int16? eventLevel,
                MWWindowsEventCollectionMethod? collectionMethod, string eventDetails, Int32? eventOccurrenceCount,
                Int32? eventOccurrencesIntervalInMins, DateTime? firstEventOccurrence, DateTime? lastEventOccurrence,
                string alertRuleDescriptionXml, string alertRuleDetailsSearchOptionsXml, TrackerType trackerType )
            {
                // AlertRuleID through EventDetails are written unconditionally, so the table must
                // have them; only the columns from the occurrence count onward are checked first.
                DataRow datarow = omWindowsEventNT6RaiseAlert.NewRow();

                datarow[AlertRuleID] = alertRuleID;
                datarow[DeviceID] = deviceID;
                datarow[TimeOfAlert] = timeOfAlert;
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

                if( eventLevel.HasValue )
                    datarow[EventLevel] = eventLevel;
                else
                    datarow[EventLevel] = DBNull.Value;

                if( collectionMethod.HasValue )
                    datarow[MWWindowsEventCollectionMethod] = (int)collectionMethod.Value;
                else
                    datarow[MWWindowsEventCollectionMethod] = DBNull.Value;

                // Only null becomes DBNull here: an empty eventDetails string is stored as an
                // empty string, whereas an empty eventSource above was stored as DBNull.
                if (eventDetails != null)
                    datarow[EventDetails] = eventDetails;
                else
                    datarow[EventDetails] = DBNull.Value;

                // Each occurrence column is checked on its own, so a table holding only some of
                // the four still gets those filled; DoesDataTableContainOccurrenceInfo instead
                // needs all four.
                if (omWindowsEventNT6RaiseAlert.Columns.Contains("EventOccurrencesCount"))
                {
                    if (eventOccurrenceCount.HasValue)
                        datarow["EventOccurrencesCount"] = eventOccurrenceCount.Value;
                    else
                        datarow["EventOccurrencesCount"] = DBNull.Value;
                }

                if (omWindowsEventNT6RaiseAlert.Columns.Contains("EventOccurrencesIntervalInMins"))
                {
                    if (eventOccurrencesIntervalInMins.HasValue)
                        datarow["EventOccurrencesIntervalInMins"] = eventOccurrencesIntervalInMins.Value;
                    else
                        datarow["EventOccurrencesIntervalInMins"] = DBNull.Value;
                }

                if (omWindowsEventNT6RaiseAlert.Columns.Contains("FirstEventOccurrence"))
                {
                    if (firstEventOccurrence.HasValue)
                        datarow["FirstEventOccurrence"] = firstEventOccurrence.Value;
                    else
                        datarow["FirstEventOccurrence"] = DBNull.Value;
                }

                if (omWindowsEventNT6RaiseAlert.Columns.Contains("LastEventOccurrence"))
                {
                    if (lastEventOccurrence.HasValue)
                        datarow["LastEventOccurrence"] = lastEventOccurrence.Value;
                    else
                        datarow["LastEventOccurrence"] = DBNull.Value;
                }

                // Empty XML text is stored as DBNull, the same as null.
                if (omWindowsEventNT6RaiseAlert.Columns.Contains(AlertRuleDescriptionXml))
                {
                    if (!string.IsNullOrEmpty(alertRuleDescriptionXml))
                        datarow[AlertRuleDescriptionXml] = alertRuleDescriptionXml;
                    else
                        datarow[AlertRuleDescriptionXml] = DBNull.Value;
                }

                if (omWindowsEventNT6RaiseAlert.Columns.Contains(AlertRuleDetailsSearchOptionsXml))
                {
                    if (!string.IsNullOrEmpty(alertRuleDetailsSearchOptionsXml))
                        datarow[AlertRuleDetailsSearchOptionsXml] = alertRuleDetailsSearchOptionsXml;
                    else
                        datarow[AlertRuleDetailsSearchOptionsXml] = DBNull.Value;
                }

                if (omWindowsEventNT6RaiseAlert.Columns.Contains(TrackerTypeColumn))
                {
                    datarow[TrackerTypeColumn] = trackerType;
                }

                omWindowsEventNT6RaiseAlert.Rows.Add(datarow);
            }
            /// <summary>
            /// A null table gives false. True only when all four occurrence columns exist, as in
            /// any table from GetOMWindowsEventNT6RaiseAlertSchema; a table with
            /// FirstEventOccurrence and LastEventOccurrence but no count or interval column gives
            /// false. The ref parameter is only read.
            /// </summary>
            public static bool DoesDataTableContainOccurrenceInfo(ref DataTable omWindowsEventNT6RaiseAlert)
            {
                if (omWindowsEventNT6RaiseAlert == null)
                    return false;

                if (omWindowsEventNT6RaiseAlert.Columns.Contains("FirstEventOccurrence") && 
                    omWindowsEventNT6RaiseAlert.Columns.Contains("LastEventOccurrence") &&
                    omWindowsEventNT6RaiseAlert.Columns.Contains("EventOccurrencesCount") &&
                    omWindowsEventNT6RaiseAlert.Columns.Contains("EventOccurrencesIntervalInMins"))
                    return true;

                return false;
            }
        }
    }
}
