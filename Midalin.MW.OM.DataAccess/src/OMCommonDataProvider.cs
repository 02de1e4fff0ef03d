/*
 * Reads, upserts and deletes key/value rows in MWConfig, and looks up a certificate thumbprint in
 * Cert by feature and name, all as single parameterized statements through SqlHelperGeneric.
 */
using System;
using System.Collections.Generic;

using System.Data.SqlClient;
using System.Data.Common;

namespace Midalin.MW.OM.DataAccess
{
    public class OMCommonDataProvider

    {
        public static string GetValueFromMWConfig(string key)
        {
            object value = SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery("SELECT [Value] FROM MWConfig WHERE [Key] = @key",
                                                   new SqlParameter[] { new SqlParameter("@key", key) }));
            // A missing key and a NULL value both return null; any non-string value would make the
            // cast throw.
            if (value == DBNull.Value || value == null)
                return null;
            else
                return (string)value;
        }

        /// <summary>
        /// if row with key is not found, it will add to the table with the given key
        /// </summary>
        public static void SetValueInMWConfig(string key, string value)
        {
            List<DbParameter> parameters = new List<DbParameter>();
            parameters.Add(new SqlParameter("@key", key));
            parameters.Add(new SqlParameter("@value", value));

            string sqlStr = "UPDATE MWConfig SET [Value] = @value WHERE [Key] = @key";

            // If the UPDATE matches no row, the same parameters are reused for an INSERT. The
            // update runs first, so an existing key is overwritten rather than duplicated.
            if (SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStr, parameters.ToArray()), -1) == 0)
                sqlStr = "INSERT INTO MWConfig ([Key], [Value]) VALUES (@key, @value)";

            // Copies of the parameters are needed because a SqlParameter already added to one
            // command's collection cannot be added to another, and the UPDATE above has used
            // these.
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStr, SqlHelperGeneric.CopyParameters(parameters).ToArray()), -1);
        }

        public static void DeleteKeyInMWConfig(string key)
        {
            // Deleting a key that does not exist affects no rows and raises no error here.
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("DELETE FROM MWConfig WHERE [Key] = @Key",
                new SqlParameter[] { new SqlParameter("@Key", key) }),-1);
        }

        /// <summary>
        /// sends query to retrieve the thumbprint of the cert with the given feature and name
        /// </summary>
        public static string GetOMCertThumbprint(string certFeatureName, string certName)
        {
            string sql = "SELECT [Thumbprint] FROM [Cert] WHERE [Feature] = @feature and [CertName] = @certName";
            List<SqlParameter> parameters = new List<SqlParameter>();
            
            parameters.Add(new SqlParameter("@feature", certFeatureName));
            parameters.Add(new SqlParameter("@certName", certName));

            object result;
            result = SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery(sql, parameters.ToArray()));

            // A missing row gives "", and a NULL thumbprint also gives "" because DBNull's
            // ToString is empty, so callers cannot tell these cases apart.
            if (result != null)
                return result.ToString();
            else
                return "";
        }
      
    }
}
