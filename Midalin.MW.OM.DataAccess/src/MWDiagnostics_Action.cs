/*
 * Logs one timed action with its class, action and object names, and an optional exception, as a
 * row in MWDiagnostics_Action; the row's timestamp comes from the database server's GETDATE().
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using LANRITOR.Common;

namespace Midalin.MW.OM.DataAccess
{
    public class MWDiagnostics_Action
    {
        public static void Insert(
            TimeSpan timeTaken,
            string className,
            string actionName,
            string objectName,
            Exception ex
            )
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Convert.ToInt32 rounds the fractional milliseconds to the nearest integer and throws
            // OverflowException for spans beyond int range, about 24.8 days.
            parameters.Add(new SqlParameter("@timeTaken", Convert.ToInt32(timeTaken.TotalMilliseconds)));
            parameters.Add(new SqlParameter("@className", className));
            parameters.Add(new SqlParameter("@actionName", actionName));
            parameters.Add(new SqlParameter("@objectName", objectName));
            // A null exception is stored as DBNull; otherwise its full ToString text is passed
            // through Truncate(3999).
            parameters.Add(new SqlParameter("@ex", ex != null ? ex.ToString().Truncate(3999) : (object)DBNull.Value));

            string sql =
                @"INSERT INTO MWDiagnostics_Action (TimeOfEntry, TimeTakenInMilliseconds, ClassName, ActionName, ObjectName, Exception)
                            VALUES (GETDATE(), @timeTaken, @className, @actionName, @objectName, @ex)";

            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sql, parameters.ToArray()), -1);
        }
    }
}
