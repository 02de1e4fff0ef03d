/*
 * Builds, at construction, the ordered list of SQL script files named by a configuration XML, for
 * either an upgrade or a new install, and tags it with a database version. The constructor first
 * checks that the configuration file exists, throwing FileNotFoundException if it does not. It
 * then passes parsing to SqlScriptUtils.ReadSqlConfigFile together with the default execution
 * method, which scripts without their own setting fall back to.
 */
namespace Midalin.MW.Install.Business.SqlScript
{
    using System;
    using System.Configuration;
    using System.Collections.Generic;

    public class SqlScriptList
    {

        ///<summary>Only for true reference(for dispose)</summary>
        public List<SqlScriptFile> sqlScriptList;

        private bool IsUpgrade { get; set; }
        private string ConfigXmlFilePath { get; set; }
        public SqlExecutionMethod DefaultExecutionMethod { get; set; }
        public string DbVersion { get; set; }

        private static SqlExecutionMethod? sqlExecutionMethodFromAppConfigure = null;
        /// <summary>
        /// Read from the SqlScriptExecutor_DefaultExecutionMethod app setting on first access, then
        /// cached in a static field for the life of the process. Matching against the enum names is
        /// exact and case-sensitive, so a missing, empty or unrecognised value such as "smo" falls
        /// back to PrmQueryList_InTransaction.
        /// </summary>
        public static SqlExecutionMethod SqlExecutionMethodFromAppConfigure
        {
            get
            {
                if (sqlExecutionMethodFromAppConfigure == null)
                {
                    string execMethodStr = System.Configuration.ConfigurationManager.AppSettings["SqlScriptExecutor_DefaultExecutionMethod"];
                    if (!string.IsNullOrEmpty(execMethodStr) && execMethodStr.ToString().Equals(SqlExecutionMethod.SMO.ToString()))
                    {
                        sqlExecutionMethodFromAppConfigure = SqlExecutionMethod.SMO;
                    }
                    else if (!string.IsNullOrEmpty(execMethodStr) && execMethodStr.ToString().Equals(SqlExecutionMethod.PrmQueryList_InTransaction.ToString()))
                    {
                        sqlExecutionMethodFromAppConfigure = SqlExecutionMethod.PrmQueryList_InTransaction;
                    }
                    else if (!string.IsNullOrEmpty(execMethodStr) && execMethodStr.ToString().Equals(SqlExecutionMethod.PrmQueryList.ToString()))
                    {
                        sqlExecutionMethodFromAppConfigure = SqlExecutionMethod.PrmQueryList;
                    }
                    else
                    {
                        sqlExecutionMethodFromAppConfigure = SqlExecutionMethod.PrmQueryList_InTransaction;
                    }
                }
                // Each branch above assigns the field, so it has a value here and the cast cannot
                // fail.
                return (SqlExecutionMethod)sqlExecutionMethodFromAppConfigure;
            }
        }//end of prop execMethod

        private SqlScriptList()
        { }

        public SqlScriptList(string configXmlFilePath, bool isUpgrade, string dbVersion, SqlExecutionMethod defaultExecutionMethod)
        {
            this.IsUpgrade = isUpgrade;
            this.ConfigXmlFilePath = configXmlFilePath;
            this.DbVersion = dbVersion;
			this.DefaultExecutionMethod = defaultExecutionMethod;

            // Checks the configuration file before parsing; the script files it names are checked
            // one by one inside ReadSqlConfigFile.
            SqlScriptUtils.CheckFileExists(this.ConfigXmlFilePath, SqlScriptUtils.FILE_TYPE_CONFIGURATION_XML);
            this.sqlScriptList = SqlScriptUtils.ReadSqlConfigFile(this.ConfigXmlFilePath, IsUpgrade, DefaultExecutionMethod );
        }//end of constructor

        public void Dispose()
        {
        }

    }//end of class
}
