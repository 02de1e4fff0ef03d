/*
 * Carries performance counter samples as one command payload and offers them in two tabular shapes
 * for SQL Server. One is a stream of SqlDataRecord rows for a table-valued parameter, and the
 * other is a lazily built DataTable with the same four columns. Both read
 * PerformanceCounterDataPoints, and the constants hold the names of a table-valued parameter, a
 * stored procedure and a staging table.
 */
using LANRITOR.Communication.Commands;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using Microsoft.SqlServer.Server;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.PerformanceCounter
{
    [Serializable()]
    public class PerformanceCounterDataCommandData : CommandData, IEnumerable<SqlDataRecord>
    {
        public const String TVP_PARAMETER_NAME = "@CounterData_BulkLoadDeviceGuid_DTT";
        public const String TVP_STOR_PROC_NAME = "dbo.BLTVP_CounterData_BulkLoadDeviceGuid_insert";
        public const String STAGING_TABLE_NAME = "CounterData_BulkLoadDeviceGuid";

        List<PerformanceCounterDataPoint> performanceCounterDataPoints;

        public List<PerformanceCounterDataPoint> PerformanceCounterDataPoints
        {
            get { return performanceCounterDataPoints; }
            set { performanceCounterDataPoints = value; }
        }

        public PerformanceCounterDataCommandData()
        {
            performanceCounterDataPoints = new List<PerformanceCounterDataPoint>();
        }

        /// <summary>
        /// Yields one SqlDataRecord per data point, in list order, and every record in one
        /// enumeration shares the same column metadata. As an iterator it runs only when
        /// enumerated, and an empty list yields no rows.
        /// </summary>
        public IEnumerator<SqlDataRecord> GetEnumerator()
        {
            //Inform MSSQL of table structure in memory
            SqlMetaData[] columnStructure = new SqlMetaData[4];
            columnStructure[0] = new SqlMetaData("DeviceGuid", System.Data.SqlDbType.UniqueIdentifier);
            columnStructure[1] = new SqlMetaData("CounterID", System.Data.SqlDbType.Int);
            columnStructure[2] = new SqlMetaData("SampleTimestamp", System.Data.SqlDbType.DateTime);
            columnStructure[3] = new SqlMetaData("SampleValue", System.Data.SqlDbType.Float);

            for (int rowNum = 0; rowNum < PerformanceCounterDataPoints.Count; rowNum++)
            {
                var record = new SqlDataRecord(columnStructure);
                record.SetGuid(0, PerformanceCounterDataPoints[rowNum].DeviceGuid);
                record.SetInt32(1, PerformanceCounterDataPoints[rowNum].CounterID);
                // SetSqlDateTime converts to SqlDateTime, whose range starts in the year 1753, so
                // an earlier timestamp, such as an unset DateTime, throws.
                record.SetSqlDateTime(2, PerformanceCounterDataPoints[rowNum].SampleTimestamp);
                // SampleValue is a float, widened to double to fill the Float column.
                record.SetSqlDouble(3, PerformanceCounterDataPoints[rowNum].SampleValue);
                yield return record;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Cache behind DataTable: it is filled on first read from the list as it is at that
        /// moment, and later changes to the list, or a new list, do not show up in it.
        /// </summary>
        private DataTable dt;

        public DataTable DataTable
        {
            get
            {
                if (dt == null)
                {
                    dt = new DataTable();
                    dt.Columns.Add("DeviceGuid", typeof(Guid));
                    dt.Columns.Add("CounterID", typeof(int));
                    dt.Columns.Add("SampleTimestamp", typeof(DateTime));
                    dt.Columns.Add("SampleValue", typeof(double));

                    foreach (PerformanceCounterDataPoint dp in performanceCounterDataPoints)
                    {
                        dt.Rows.Add(dp.DeviceGuid, dp.CounterID, dp.SampleTimestamp, dp.SampleValue);
                    }
                }

                return dt;
            }
        }

    }
}
