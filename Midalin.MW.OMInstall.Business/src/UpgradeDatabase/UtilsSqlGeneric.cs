/*
 * Static helpers used by the database upgrade and new-install paths. File nodes from an XML
 * manifest are turned into paths with GetFilePath and checked with CheckFileExists. Their text is
 * read with ReadFile and split into GO-separated batches by SplitStatements, then run by
 * ExecSQLInTransaction or ExecSQL. CheckCondition decides whether a file node applies by running
 * one scalar query per condition. Other helpers read appSettings values and MWConfig table
 * entries, and route messages to SetupLog by priority.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Configuration;
using System.Text.RegularExpressions;
using System.Transactions;

using LANRITOR.Setup;
using LANRITOR.DataAccess;
using LANRITOR.DataAccess.Sql;

using Midalin.MW.Install.Business;
using Midalin.MW.OM.DataAccess;

using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Data;

namespace Midalin.MW.OMInstall.Business.UpgradeDatabase
{
    public class UtilsSqlGeneric
    {
        #region Definitions
        /// <summary>
        /// Requiring GO alone on its own line keeps GO inside names, comments or strings from splitting a batch;
        /// SplitTextSql applies this case-insensitively in multiline mode.
        /// </summary>
        public const string DEFAULT_GO_REGEX = "^\\s*GO\\s*$";

        public const string CONFIG_KEY_REGEX_GO = "GoRegEx";

        public const string FILE_TYPE_CONFIGURATION_XML = "Configuration XML";
        public const string FILE_TYPE_CONDITION = "Condition";
        public const string FILE_TYPE_SQL_SCRIPT = "SQL Script";

        //file xPath
        public const string SQLFILE_XPATH_UPGRADE = "//file[@type='sql']";
        /// <summary>
        /// Upgrade manifests select file elements of type sql and name the file in "path".
        /// New-install manifests select enabled script elements and use "filename".
        /// </summary>
        public const string SQLFILE_XPATH_NEWINSTALL = "//script[@enabled='true']";


        //filePath attributeName
        public const string SQLFILE_PATHATTRIBUTENAME_UPGRADE = "path";
        public const string SQLFILE_PATHATTRIBUTENAME_NEWINSTALL = "filename";

        //config file
        public const string CONFIG_KEY_MWDATA_CE_PASSWORD = "MWData_CE_Password";
        public const string CONFIG_KEY_MWDATA_CE_MAXDBSIZE = "MWData_CE_MaxDatabaseSize";

        #endregion

        #region Public methods - func
        /// <summary>
        /// generate upgrade subdirectory name
        /// </summary>
        /// <param name="fromDbVersion"></param>
        /// <returns></returns>
        public static string UpgradeFromFolderName(string fromDbVersion, string versionPrefix)
        {
            // Only dots are removed. For example, ("9.1.0", "v") gives "from_v910".
            return string.Format("from_{0}{1}", versionPrefix, fromDbVersion.Replace(".", string.Empty));
        }
        /// <summary>
        /// Check Condition
        /// </summary>
        /// <param name="fileNode"></param>
        /// <param name="upgradeDir"></param>
        /// <returns></returns>
        public static bool CheckCondition(XmlNode fileNode, string upgradeDir)
        {
            // All conditions must pass, and checking stops at the first false one. A node with no
            // children, or with children but no condition elements, counts as applicable.
            bool rtn = true;
            if (!fileNode.HasChildNodes)
            {
                return true;
            }

            XmlNodeList list = fileNode.SelectNodes("condition");
            foreach (XmlNode conndition in list)
            {
                rtn = CheckOneCondtion(conndition, upgradeDir);

                if (!rtn)
                {
                    break;
                }
            }

            return rtn;
        }

        private static bool CheckOneCondtion(XmlNode conditionNode, string upgradeDir)
        {
            // The query result must equal applyIf. A missing or non-"True" applyIf means false, so
            // the condition passes when the query returns false.
            bool truthValue = BoolAttrIsTrue(conditionNode, "applyIf");
            List<SqlParameter> parameters = new List<SqlParameter>();
            SqlParameter parameter;
            foreach (XmlNode node in conditionNode.ChildNodes)
            {
                // Each child of the condition must carry name and value attributes; a missing one
                // makes the lookup null and throws. Values are always bound as strings.
                string name = node.Attributes["name"].Value;
                string value = node.Attributes["value"].Value;

                parameter = new SqlParameter(name, value);
                parameters.Add(parameter);

            }
            string path = Path.Combine(upgradeDir, conditionNode.Attributes[SQLFILE_PATHATTRIBUTENAME_UPGRADE].Value);
            // Throws FileNotFoundException, with type "Condition" in the message, before the query
            // file is read.
            CheckFileExists(path, FILE_TYPE_CONDITION);
            string query = ReadFile(path);

            // Convert.ToBoolean treats a numeric scalar as true when it is nonzero, and a string
            // scalar must be "True" or "False".
            bool ret = Convert.ToBoolean(SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery(query, parameters.ToArray())));


            return (ret == truthValue);
        }
        #endregion

        #region Common method for upgrade and new install
        /// <summary>
        /// With runTwice, the script first runs inside an outer TransactionScope. The inner
        /// Required scope joins that outer scope, which is disposed without Complete, so the trial
        /// run is rolled back and errors surface without lasting changes. The script then runs a
        /// second time for real.
        /// </summary>
        public static void ExecSQLInTransaction(ParameterizedQueryList qList, bool runTwice, string pathToLog)
        {
            AppendLog(string.Format("Executing {0}", pathToLog), LogPriority.INFO, false);
            if (runTwice)
            {
                AppendLog(string.Format("\tNext: run first time {0} to test ROLLBACK", pathToLog), LogPriority.INFO, false);
                using (TransactionScope transactionScope = new TransactionScope())
                {
                    ExecSQLInTransaction(qList, false, pathToLog);
                }
                AppendLog(string.Format("\tNext: run second time {0} to COMPLETE", pathToLog), LogPriority.INFO, false);
            }
            // Every statement in the list runs in one Serializable transaction.
            qList.ExecuteInTransaction(TransactionScopeOption.Required, System.Transactions.IsolationLevel.Serializable);
        }
        public static void ExecSQL(ParameterizedQueryList qList, string pathToLog)
        {
            AppendLog(string.Format("Executing without transaction {0}", pathToLog), LogPriority.INFO, false);
            // No transaction, so statements that succeed before a failure stay applied.
            qList.Execute();
        }
        /// <summary>
        /// Split sql file to separated commands
        /// </summary>
        /// <param name="strScriptPath"></param>
        /// <returns></returns>
        public static ParameterizedQueryList SplitStatements(string strScriptPath, string splitPattern)
        {
            //Assign x = ReadFile();     //Split: x --> y
            string[] sqlScripts = SplitTextSql(ReadFile(strScriptPath), splitPattern);

            ParameterizedQueryList rt = new ParameterizedQueryList();
            foreach (string one in sqlScripts)
            {
                // Drops empty or whitespace-only pieces, such as the blank text after a trailing
                // GO.
                if (!string.IsNullOrEmpty(one) && one.Trim().Length > 0)
                {
                    rt.Add(new ParameterizedQuery(one));
                }
            }

            return rt;
        }

        public static ParameterizedQueryList CreateActionQueries(string selectFilePath, string actionFilePath)
        {
            ParameterizedQueryList rt = new ParameterizedQueryList();

            string querySelect = ReadFile(selectFilePath);
            string queryAction = ReadFile(actionFilePath);

            // The select runs once. Each row of its first result table yields one action query
            // built from that row, and an empty list comes back when the select returns no table.
            DataSet dsObject = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(querySelect));
            if (dsObject != null && dsObject.Tables.Count > 0)
            {
                foreach (DataRow row in dsObject.Tables[0].Rows)
                {
                    rt.Add(new ParameterizedQuery(queryAction, row));
                }
            }

            return rt;
        }
        #endregion

        #region Public methods - Log
        public static string FormatExceptionMessage(Exception ex)
        {

            // Gives the outer message only, then the inner exception's full text, then the outer
            // stack trace.
            string exceptionString = "== ERROR ========================= " + Environment.NewLine + ex.Message;
            if (ex.InnerException != null)
            {
                exceptionString += Environment.NewLine + "---- Inner Exception ---------------------------- " + Environment.NewLine + ex.InnerException.ToString();
            }
            exceptionString += Environment.NewLine + "---- CALL STACK ---------------------------- " + Environment.NewLine + ex.StackTrace;

            return exceptionString;
        }
        /// <summary>
        /// Append message to log file.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="priority"></param>
        /// <param name="surrowndCrLf"></param>
        public static void AppendLog(string message, LogPriority priority, bool surrowndCrLf)
        {
            // Empty messages are dropped. Any priority other than INFO, WARN or FATAL is logged as
            // a warning.
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            if (surrowndCrLf)
            {
                message = Environment.NewLine + message + Environment.NewLine;
            }

            switch (priority)
            {

                case LogPriority.INFO:
                    SetupLog.Info(message);
                    break;

                case LogPriority.WARN:
                    SetupLog.Warn(message);
                    break;

                case LogPriority.FATAL:
                    SetupLog.Fatal(message);
                    break;

                default:
                    SetupLog.Warn(message);
                    break;
            }
        }
        #endregion

        #region Public methods - Prepare upgrade
        public static string LogFile
        {
            get
            {
                return SetupLog.LanritorSetupLogFile;
            }
        }
        public static string ReadFile(string filePath)
        {
            string content;
            using (StreamReader sr = new StreamReader(filePath))
            {
                content = sr.ReadToEnd();
            }
            return content;
        }
        public static void CheckFileExists(string filePath, string fileType)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists)
            {
                throw new FileNotFoundException(string.Format("{0} file {1} not found.", fileType, filePath));
            }
        }
        /// <summary>
        /// Get File Path
        /// </summary>
        /// <param name="fileNode"></param>
        /// <param name="folder"></param>
        /// <param name="isUpgrade"></param>
        /// <returns></returns>
        public static string GetFilePath(XmlNode fileNode, string folder, bool isUpgrade)
        {
            string path = null;
            if (isUpgrade)
            {
                // A rooted attribute value makes Path.Combine ignore folder. A missing attribute
                // throws when its Value is read.
                path = fileNode.Attributes[SQLFILE_PATHATTRIBUTENAME_UPGRADE].Value;
            }
            else
            {
                path = fileNode.Attributes[SQLFILE_PATHATTRIBUTENAME_NEWINSTALL].Value;
            }

            path = Path.Combine(folder, path);
            return path;
        }
        public static string GetFilePath(XmlNode fileNode, string folder, string pathAttrName)
        {
            return Path.Combine(folder, fileNode.Attributes[pathAttrName].Value);
        }
        public static DatabaseType GetDbTypeFromRegistry()
        {
            DatabaseType type;
            // The database type follows from whether OML is installed: CompactEdition if it is,
            // StandardEdition otherwise.
            if (SetupHelper.IsOMLInstalled())
            {
                type = DatabaseType.CompactEdition;
            }
            else
            {
                type = DatabaseType.StandardEdition;
            }
            return type;
        }
        #endregion

        #region Protected methods
        public static string[] SplitTextSql(string sqlCode, string splitPattern)
        {
            if (string.IsNullOrEmpty(sqlCode))
            {
                return new string[0];
            }

            // The matched GO lines are removed, and the pieces keep their surrounding line breaks.
            // For example, "A\nGO\nB" splits into "A\n" and "\nB". Null or empty input gives an
            // empty array.
            return Regex.Split(sqlCode, splitPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }
        /// <summary>
        /// Try to read string from config file appSetting section. 
        /// if not found, then return defaulValue
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaulValue"></param>
        /// <returns></returns>
        public static string ReadConfigString(string key, string defaulValue)
        {
            string rt = string.Empty;

            // The default is used only when the key is absent. A key that is present with an empty
            // value returns the empty string.
            object item = ConfigurationManager.AppSettings[key];
            if (item != null)
            {
                rt = Convert.ToString(item);
            }
            else
            {
                rt = defaulValue;
            }

            return rt;
        }
        /// <summary>
        /// Try to read int from config file appSetting section. 
        /// if not found, then return defaulValue
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaulValue"></param>
        /// <returns></returns>
        public static int ReadConfigInt(string key, int defaulValue)
        {
            int rt;

            object item = ConfigurationManager.AppSettings[key];
            if (item != null)
            {
                // A value that is not a number throws FormatException instead of falling back to
                // the default.
                rt = Convert.ToInt32(item);
            }
            else
            {
                rt = defaulValue;
            }
            return rt;
        }
        public static bool BoolAttrIsTrue(XmlNode fileNode, string booleanAttrName)
        {
            bool rt = false;
            // true is: attribute exist, and with value: "True"

            XmlNode stopOnError = fileNode.Attributes[booleanAttrName];
            if (stopOnError != null)
            {
                string stopOnErrorValue = stopOnError.Value;
                if (!string.IsNullOrEmpty(stopOnErrorValue))
                {
                    // Only a case-insensitive "True" counts. Values such as "1" or "yes" give
                    // false.
                    rt = (string.Compare(stopOnErrorValue, Boolean.TrueString, true) == 0);
                }
            }

            return rt;
        }

        /// <summary>
        /// Get value from MWData database's MWConfig table
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public static string GetValueFromMWConfigTable(string strKey)
        {
            string strOutVal = string.Empty;

            string strQ = "SELECT [Value] FROM MWConfig WHERE [Key]=@Key";
            // A null key is sent as an empty string and bound as a parameter rather than spliced
            // into the text.
            SqlParameter[] keyParameters = new SqlParameter[] { new SqlParameter("@Key", (object)strKey ?? string.Empty) };
            DataSet dsObject = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(strQ, keyParameters));
            // Only the first matching row is read. An empty string comes back when no row matches.
            if (dsObject.Tables.Count > 0 && dsObject.Tables[0].Rows.Count > 0)
            {
                strOutVal = dsObject.Tables[0].Rows[0]["Value"].ToString();
            }

            return strOutVal;
        }
    
        public static string DirtySqlFileName()
        {
            return GetValueFromMWConfigTable("DBDirtyFile");
        }
        public static bool IsMWDataDirty()
        {
            // An ordinal comparison with "True", so a stored "true" or "1" reads as not dirty.
            return (GetValueFromMWConfigTable("IsDBDirty") == bool.TrueString);
        }  
        #endregion
    }
}
