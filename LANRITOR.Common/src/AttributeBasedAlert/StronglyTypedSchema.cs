/*
 * Defines column names and DataTable factories for attribute-based alerting: rule attributes,
 * raise-alert records, open alerts and cleared alerts. Each nested class pairs constants naming
 * its columns with a method that builds an empty table and methods that append rows, so a row
 * writer only works on a table made by the matching schema method. Raise-alert rule tables carry
 * the alert type inside their table name, and GetAlertTypeFromTableName parses it back out. The
 * name format and Delimiter must therefore change together.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace LANRITOR.Common.AttributeBasedAlert
{
    /// <summary>
    /// Since attribute ID seems to be most suitable key to differentiate between what types attributes are.
    /// 
    /// Raise alert rule DataTable name will be in the format "AttributesBasedAlert{Delimiter}{Alert Type}_{GUID}"
    /// </summary>
    public class StronglyTypedSchema
    {
        /// <summary>
        /// This character both builds raise-alert rule table names and splits them again in
        /// GetAlertTypeFromTableName, so changing it affects both sides.
        /// </summary>
        public static readonly char Delimiter = '_'; 

        public class AttributesBasedAlertRule
        {
            public const string TableName = "AlertRuleAttribute";
            public const string AlertRuleID       = "AlertRuleID";
            public const string AlertAttributeTypeID = "AlertAttributeTypeID";
            public const string AttributeName     = "Name";
            public const string AttributeValue    = "Value";
            public const string AttributeDataType = "DataType";

            /// <summary>
            /// Builds an empty AlertRuleAttribute table; the Value column is typed object so a
            /// value of any type fits, with its type name kept as a string in the DataType column.
            /// </summary>
            public static DataTable GetSchema()
            {
                DataTable table = new DataTable(TableName);
                table.Columns.Add(AlertAttributeTypeID, typeof (int));
                table.Columns.Add(AlertRuleID, typeof (int));
                table.Columns.Add(AttributeName, typeof(string));
                table.Columns.Add(AttributeValue, typeof(object));
                table.Columns.Add(AttributeDataType, typeof(string));

                return table;            
            }

            /// <summary>
            /// Expects a table with the GetSchema columns; assigning to a column the table lacks
            /// makes the DataRow indexer throw ArgumentException, and the row is then never added.
            /// </summary>
            public static void AddDataRow(DataTable dtAttributesBasedAlertRule, int alertRuleID, int attributeID, string attributeName, object attributeValue, string dataType)
            {
                DataRow dr = dtAttributesBasedAlertRule.NewRow();

                dr[AlertRuleID]           = alertRuleID;
                dr[AlertAttributeTypeID]  = attributeID;
                dr[AttributeName]         = attributeName;
                dr[AttributeValue]        = attributeValue;
                dr[AttributeDataType]     = dataType;

                dtAttributesBasedAlertRule.Rows.Add(dr);                       
            }            
        }

        public class AttributesBasedRaiseAlert
        {
            public const string TableName = "AttributesBasedAlert";

            public const string ObjectID       = "ObjectID";
            public const string ObjectType     = "ObjectType";
            public const string AlertID        = "AlertID";
            public const string AlertRuleID    = "AlertRuleID";
            public const string AttributeName  = "AttributeName";
            public const string AttributeValue = "AttributeValue";
            public const string AttributeDataType   = "AttributeDataType";
            public const string Time           = "Time";

            /// <summary>
            /// Get an instance of Raise Alert DataTable with one row in it.
            /// </summary>
            /// <param name="alertID"></param>
            /// <param name="objectID"></param>
            /// <param name="objectType"></param>
            /// <returns></returns>
            public static DataTable GetAttributesBasedRaiseAlertTable(int alertID, int objectID, string objectType)
            {
                // This table is named "Alert", not TableName, and holds only the alert, object and
                // time of a single raise, with no rule or attribute columns.
                DataTable table = new DataTable("Alert");
                table.Columns.Add(AlertID, typeof(int));
                table.Columns.Add(ObjectID, typeof(int));
                table.Columns.Add(ObjectType, typeof(string));
                table.Columns.Add(Time, typeof(DateTime));

                DataRow dr = table.NewRow();
                dr[AlertID] = alertID;
                dr[ObjectID] = objectID;
                dr[ObjectType] = objectType;
                // The time is the current UTC moment at which the table is built, not when the
                // caller later stores it.
                dr[Time] = DateTime.UtcNow;

                table.Rows.Add(dr);

                return table;
            }

            /// <summary>
            /// Get an instance of table for "AttributesBasedRaiseAlert"
            /// </summary>
            /// <returns></returns>
            public static DataTable GetAttributesBasedRaiseAlertRuleSchema(AlertType alertType)
            {
                // The name comes out as AttributesBasedAlert_<alert type name>_<new GUID>; the
                // fresh GUID makes every call's name distinct, and the alert type name must not
                // contain the delimiter or parsing would return only a fragment of it.
                DataTable table = new DataTable(TableName + Delimiter.ToString() + alertType.ToString() + string.Format("_{0}",Guid.NewGuid().ToString()));
                // add columns
                table.Columns.Add(AlertRuleID, typeof(int));
                table.Columns.Add(ObjectID, typeof(int));
                table.Columns.Add(AttributeName, typeof(string));
                table.Columns.Add(AttributeValue, typeof(object));
                table.Columns.Add(AttributeDataType, typeof(string));

                return table;
            }

            /// <summary>
            /// Extract all alert rule attribute and use to populate attributesBasedRaiseAlertAlertRuleTable
            /// </summary>
            /// <param name="attributesBasedRaiseAlertAlertRuleTable"></param>
            /// <param name="alertRuleID"></param>
            /// <param name="objectID"></param>
            /// <param name="attributes"></param>
            public static void AddAttributesToAttributesBasedRaiseAlertRuleTable(ref DataTable attributesBasedRaiseAlertAlertRuleTable, int alertRuleID, int objectID, List<DataPointAttributeData> attributes)
            {
                // Adds one row per attribute, all sharing the same rule and object IDs; an empty
                // list adds nothing, and a null list throws NullReferenceException in the foreach.
                foreach (var attrib in attributes)
                {
                    DataRow dr = attributesBasedRaiseAlertAlertRuleTable.NewRow();
                    dr[AlertRuleID]      = alertRuleID;
                    dr[ObjectID]         = objectID;
                    dr[AttributeName]    = attrib.Name;
                    dr[AttributeValue]   = attrib.Value;
                    dr[AttributeDataType]= attrib.DataType;

                    attributesBasedRaiseAlertAlertRuleTable.Rows.Add(dr);
                }
            }

            /// <summary>
            /// Given a DataTable with pre-defined schema, get the Alert type from the table name; ArgumentException otherwise.
            /// </summary>
            /// <param name="dt"></param>
            /// <returns></returns>
            public static AlertType GetAlertTypeFromTableName(DataTable dt)
            {
                // A null table yields AlertType.Undefined instead of an exception.
                if(dt == null) return AlertType.Undefined;
                
                // Splitting "AttributesBasedAlert_X_<guid>" gives "AttributesBasedAlert", "X" and
                // the GUID, whose hyphens are not split, so tokens[1] is X; a name without the
                // delimiter leaves one token and throws IndexOutOfRangeException, and an unknown
                // type name makes the case-insensitive Enum.Parse throw ArgumentException.
                string[] tokens = dt.TableName.Split(Delimiter);
                string alertType = tokens[1];

                return (AlertType)Enum.Parse(typeof(AlertType),alertType, true);
            }
        }

        public class AttributesBasedOpenAlert
        {
            public const string TableName = "AttributesBasedOpenAlert";

            public const string AlertGuid   = "Guid";
            public const string AlertRuleID = "AlertRuleID";
            public const string ObjectID    = "ObjectID";
            public const string ObjectType  = "ObjectType";
            public const string Details     = "Details";

            public static string GetTableName()
            {
                return TableName;
            }

            /// <summary>
            /// Builds the empty open-alert table whose rows AddAttributesBasedOpenAlertDetailsRow
            /// appends.
            /// </summary>
            public static DataTable GetAttributesBasedOpenAlertSchema()
            {
                DataTable table = new DataTable(TableName);
                table.Columns.Add(AlertGuid, typeof(Guid));
                table.Columns.Add(AlertRuleID, typeof(int));
                table.Columns.Add(ObjectID, typeof(int));
                table.Columns.Add(ObjectType, typeof (string));
                table.Columns.Add(Details, typeof (string));

                return table;
            }

            public static void AddAttributesBasedOpenAlertDetailsRow(ref DataTable attributesBasedOpenAlertDetailsTable, int alertRuleID, int objectID, string objectType, string openAlertDetails)
            {
                DataRow dr = attributesBasedOpenAlertDetailsTable.NewRow();
                // Each row gets a new GUID, so adding identical arguments twice produces two
                // distinct rows.
                dr[AlertGuid]   = Guid.NewGuid();
                dr[AlertRuleID] = alertRuleID;
                dr[ObjectID]    = objectID;
                dr[ObjectType]  = objectType;
                dr[Details]     = openAlertDetails;

                attributesBasedOpenAlertDetailsTable.Rows.Add(dr);
            }  
        }

        public class AttributesBasedClearAlert
        {
            /// <summary>
            /// Holds the same string as AttributesBasedOpenAlert.TableName, so tables from both
            /// schemas carry the same name.
            /// </summary>
            public const string TableName   = "AttributesBasedOpenAlert";
            public const string TableNamePrefixForSelfHealMultipleOpenAlerts = "AttributesBasedAlert_AlertDataToSelfHeal";
            public const string ObjectType  = "ObjectType";
            public const string Details     = "Details";

            /// <summary>
            /// The cleared-alert table carries only object type and details, with no GUID, rule or
            /// object ID column.
            /// </summary>
            public static DataTable GetAttributesBasedClearAlertTableSchema()
            {
                DataTable table = new DataTable(TableName);
                table.Columns.Add(ObjectType, typeof(string));
                table.Columns.Add(Details, typeof(string));

                return table;
            }

            public static void AddAttributesBasedClearAlertRow(ref DataTable attributesBasedClearAlertTable, string objectType, string openAlertDetails)
            {
                DataRow dr = attributesBasedClearAlertTable.NewRow();
                dr[ObjectType]  = objectType;
                dr[Details] = openAlertDetails;

                attributesBasedClearAlertTable.Rows.Add(dr);
            }
          
        }
    }
}
