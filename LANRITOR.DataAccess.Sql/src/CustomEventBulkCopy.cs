using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System;
using System.Linq;
using LANRITOR.Common;

namespace LANRITOR.DataAccess.Sql
{
   
	public class CustomEventBulkCopy : SqlBulkCopyReader
	{
        private int currentRecordIndex;
        private MWCustomEvent currentRecord;
        private MWCustomEvent[] customEvents;
        private CustomEventType customEventType;

        private Dictionary<string, int> columnOrdinals;
        private static Dictionary<string, Dictionary<string, int>> columnOrdinalCache = new Dictionary<string, Dictionary<string, int>>();
        private static Object cacheLock = new object();

        public CustomEventBulkCopy(CustomEventType cet,MWCustomEvent[] customEvents)
        {
            this.customEventType = cet;
            this.customEvents = customEvents;
            this.currentRecordIndex = -1;
            
            string tableKey = cet.Schema+"."+cet.Name;
            lock (cacheLock)
            {
                if (!columnOrdinalCache.TryGetValue(tableKey, out columnOrdinals))
                {
                    // this then will run a query to get the column ordinal values for the 
                    // specified table.
                    columnOrdinals = GetColumnOrdinals(cet.Schema, cet.Name);

                    // cache the newly retrieved dictionary after it is built
                    if (!columnOrdinalCache.ContainsKey(tableKey))
                    {
                        columnOrdinalCache.Add(tableKey, columnOrdinals);
                    }
                }
            }
        }

        private Dictionary<string, int> GetColumnOrdinals(string schemaName,string tableName)
        {
            // take the specified table and get the column name and ordinal position for each column in the table
            Dictionary<string, int> columnOrdinals = new Dictionary<string, int>();

            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@SchemaName", schemaName));
            parms.Add(new SqlParameter("@TableName", tableName));

            string query = @"
                select 
	                C.COLUMN_NAME
                   ,C.ORDINAL_POSITION
                from 
	                INFORMATION_SCHEMA.COLUMNS C
                where 
	                C.TABLE_NAME = @TableName
                and 
	                C.TABLE_SCHEMA = @SchemaName
                ";

            SqlDataProvider provider = new SqlDataProvider();
            using (var reader = provider.ExecuteReader(CommandType.Text, query, parms.ToArray()))
            {
                while (reader.Read())
                {
                    columnOrdinals.Add((string) reader["COLUMN_NAME"], (int)reader["ORDINAL_POSITION"]-1);
                }
            }

            return columnOrdinals;
        }
		
		public override bool Read()
		{
            if (currentRecordIndex < customEvents.Length - 1)
            {
                currentRecordIndex++;
                currentRecord = customEvents[currentRecordIndex];
                return true;
            }
            else
            {
                return false;
            }
		}


        public override int GetOrdinal(string name)
		{
			int ordinal = -1;
			switch(name)
			{
                case "EventID":   // specify the id row as the first column
					ordinal = 0;
					break;
                case "DeviceGuid":  // device guid is always second column
                    ordinal = 1;
                    break;
                case "Timestamp":   // timestamp is always third column
                    ordinal = 2;
                    break;
                default: // get the column ordinal from the "cached" query with this information
                    ordinal = columnOrdinals[name];
                    break;
			}

			return ordinal;
		}

        public override object GetValue(int i)
        {
            object val = null;
            // id is set to null. This is because the identity property can only be set to null
            // when using the DataReader that is wrapped by SqlBulkCopy
            switch (i)
            {
                case 0:
                    val = DBNull.Value;    
                    break;
                case 1:     // device guid always second column
                    val = currentRecord.DeviceGuid;
                    break;
                case 2:     // timestamp always third column
                    val = currentRecord.TimeCreated;
                    break;
                default:    // get the column name from the ordinal value so we can extract values from the properties dictionary
                    var columnName = columnOrdinals.First(co => co.Value == i).Key;
                    if (currentRecord.Properties.ContainsKey(columnName))
                    {
                        val = currentRecord.Properties[columnName];
                    }
                    else
                    {
                        val = DBNull.Value;
                    }
                    break;
            }

            return val;
        }

        public override int FieldCount
        {
            get
            {
                return columnOrdinals.Count;
            }
        }
	}
}
