/*
 * Reads a fixed set of connection-service keys from MWConfig into a DataSet keyed by [Key], turns
 * config text into a nullable bool, and writes single values back through OMCommonDataProvider.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Midalin.MW.OM.DataAccess
{
	public class ConnectionServiceUtil: Util
	{
        /// <summary>
        /// Get Configuration of connection service
        /// </summary>
        /// <returns>DataSet</returns>
        public static DataSet GetConnectionServiceConfiguration()
        {
            DataSet dsConfig = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(@"SELECT [Key],[Value] FROM [MWConfig] WHERE [Key] in ('RGOMUseConnectionService' ,'RGIP' , 'RGUser', 'RGPassword' , 'ConnectionName' , 'RGConnectionInterval' ,'RoutingTblSendInterval', 'LANRITORAdapterInstalled' )"));
            // Making Key the primary key lets callers fetch a setting with Rows.Find(key); a key
            // absent from the table simply has no row.
            dsConfig.Tables[0].PrimaryKey = new DataColumn[] { dsConfig.Tables[0].Columns["Key"] };
            return dsConfig;
        }

        public static bool? ParseBool(object boolObj)
        {
            // Null and DBNull both give null, as does any text bool.TryParse rejects: "true" and
            // "False" parse, but "1" or "yes" give null.
            if (boolObj == DBNull.Value || boolObj == null)
                return null;

            bool? result;
            bool valBool;

            if (bool.TryParse(boolObj.ToString(), out valBool))
                result = valBool;
            else
                result = null;

            return result;
        }

        /// <summary>
        /// Save key/value of data
        /// </summary>
        /// <param name="key">The key of Config Value</param>
        /// <param name="value">The config valule</param>
        public static void SaveConfigValue(string key, string value)
        {
            // Goes through SetValueInMWConfig, so a key that is not there yet is inserted instead
            // of updated.
            OMCommonDataProvider.SetValueInMWConfig(key, value);
        }        
	}
}
