using System;
using System.Collections.Generic;
using System.Data;

namespace LANRITOR.DataAccess.Sql
{
    /// <summary>
    /// One row of a custom event table: the event type's name, the device and time it was raised
    /// at, and the values of its attribute columns by column name.
    /// </summary>
    public class MWCustomEvent
    {
        public string Name { get; set; }
        public Guid DeviceGuid { get; set; }
        public DateTime TimeCreated { get; set; }
        public Dictionary<string, object> Properties { get; set; }

        /// <summary>
        /// Turns the first table of a legacy event result into events named eventName. DeviceGuid
        /// and Timestamp (or TimeCreated) fill the fixed fields; the other non-null columns become
        /// properties, except the row's own EventID.
        /// </summary>
        public static List<MWCustomEvent> ToCustomEvents(DataSet events, string eventName)
        {
            List<MWCustomEvent> result = new List<MWCustomEvent>();
            if (events == null || events.Tables.Count == 0)
                return result;

            DataTable table = events.Tables[0];
            string timeColumn = table.Columns.Contains("Timestamp") ? "Timestamp" : "TimeCreated";
            foreach (DataRow row in table.Rows)
            {
                MWCustomEvent customEvent = new MWCustomEvent();
                customEvent.Name = eventName;
                customEvent.Properties = new Dictionary<string, object>();
                foreach (DataColumn column in table.Columns)
                {
                    object value = row[column];
                    if (value == DBNull.Value)
                        continue;
                    if (column.ColumnName == "DeviceGuid")
                        customEvent.DeviceGuid = (Guid)value;
                    else if (column.ColumnName == timeColumn)
                        customEvent.TimeCreated = (DateTime)value;
                    else if (column.ColumnName != "EventID")
                        customEvent.Properties.Add(column.ColumnName, value);
                }
                result.Add(customEvent);
            }
            return result;
        }
    }
}
