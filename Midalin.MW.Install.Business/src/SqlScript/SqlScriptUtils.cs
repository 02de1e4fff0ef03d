/*
 * Turns a script configuration XML into SqlScriptFile objects, and also offers helpers for app
 * settings and setup logging. ReadSqlConfigFile drives the flow: it reads the batch separator
 * pattern, selects script nodes with GetUpgradeNodes, resolves each path with GetFilePath and
 * verifies it with CheckFileExists. It then splits the file's text with SplitStatements, appends
 * any transaction part files and applies a per-file execution method override. The order of nodes
 * in the XML becomes the order of the returned list and of the statements in each entry. All
 * members are static and keep no state.
 */
namespace Midalin.MW.Install.Business.SqlScript
{
    using System;
    using System.Configuration;
    using System.Collections.Generic;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Xml;

    using LANRITOR.Setup;

    public class SqlScriptUtils
    {
        /// <summary>
        /// Matches a line holding only GO and optional whitespace; SplitTextSql applies it with
        /// IgnoreCase and Multiline, so "go" alone on a line also splits, but "GO 5" or "GOTO" does
        /// not.
        /// </summary>
        public const string DEFAULT_GO_REGEX = @"^\s*GO\s*$";
        /// <summary>
        /// App setting key whose value, when present, replaces DEFAULT_GO_REGEX.
        /// </summary>
        public const string CONFIG_KEY_REGEX_GO = "GoRegEx";

        /// <summary>
        /// Labels placed into the CheckFileExists error message.
        /// </summary>
        public const string FILE_TYPE_CONFIGURATION_XML = "Configuration XML";
        public const string FILE_TYPE_CONDITION = "Condition";
        public const string FILE_TYPE_SQL_SCRIPT = "SQL Script";

        #region XML config file format
        /// <summary>
        /// An upgrade config lists file elements with type sql and a path attribute; a new-install
        /// config lists script elements with enabled true and a filename attribute. XPath attribute
        /// tests are case-sensitive, so enabled set to True is not selected.
        /// </summary>
        public const string SQLFILE_XPATH_UPGRADE = @"//file[@type='sql']";
        public const string SQLFILE_XPATH_NEWINSTALL = @"//script[@enabled='true']";
        public const string SQLFILE_PATHATTRIBUTENAME_UPGRADE = @"path";
        public const string SQLFILE_PATHATTRIBUTENAME_NEWINSTALL = @"filename";

        /// <summary>
        /// Optional attribute on a script node that overrides the execution method passed to
        /// ReadSqlConfigFile.
        /// </summary>
        public const string SQLFILE_ATTRIBUTE_OWN_EXEC_METHOD = @"executionMethod";
        #endregion //XML config file format

        #region file methods
        /// <summary>
        /// Returns the scripts in document order. A missing script or part file throws
        /// FileNotFoundException and aborts the whole read, so no partial list comes back.
        /// </summary>
        public static List<SqlScriptFile> ReadSqlConfigFile(
            string configFilePath,
            bool isUpgrade,
            SqlExecutionMethod execMethod )
        {
            List<SqlScriptFile> sqlScriptFileList = new List<SqlScriptFile>();

            // Read once per call and used for every file and transaction part.
            string defaultGoPattern = ReadConfigString( CONFIG_KEY_REGEX_GO, DEFAULT_GO_REGEX );

            FileInfo configFileInfo = new FileInfo(configFilePath);
            // Script paths in the XML are resolved against the folder that holds the configuration
            // file, not the current directory.
            string appFolder = configFileInfo.DirectoryName;

            XmlNodeList fileNodes = GetUpgradeNodes(configFilePath, isUpgrade);

            foreach (XmlNode fileNode in fileNodes)
            {
                string filePath = GetFilePath(fileNode, appFolder, isUpgrade);
                CheckFileExists( filePath, FILE_TYPE_SQL_SCRIPT );

                SqlQueryList sqlQueryList = SplitStatements( filePath, defaultGoPattern );

                #region handle "Transaction part"
                // A container's transactionPart child elements have their statements appended
                // after the container's own, in document order, all within the same SqlScriptFile.
                // Parts always use the path attribute, even in new-install mode.
                if ( BoolAttrIsTrue( fileNode, "isContainer" ) ) 
                {
                    XmlNodeList transactionPartNodeList = fileNode.SelectNodes( "transactionPart" );
                    foreach( XmlNode transactionPartNode in transactionPartNodeList )
                    {
                        string transactionPartPath = GetFilePath( transactionPartNode, appFolder, SQLFILE_PATHATTRIBUTENAME_UPGRADE );
                        CheckFileExists( transactionPartPath, FILE_TYPE_SQL_SCRIPT );

                        SqlQueryList transactionPartQueryList = null;
                        transactionPartQueryList = SplitStatements(transactionPartPath, defaultGoPattern);

                        sqlQueryList.AddRange( transactionPartQueryList );
                    }
                }
                #endregion //handle "Transaction part"

                // Starts from the method passed in and changes only when the attribute is present.
                // Matching is exact and case-sensitive, and any other value selects SMO, so
                // executionMethod="prmquerylist" gives SMO.
                SqlExecutionMethod eachExecMethod = execMethod;
                XmlAttribute eachExecMethodAttr = fileNode.Attributes[ SQLFILE_ATTRIBUTE_OWN_EXEC_METHOD ];
                if( eachExecMethodAttr != null )
                {
                    if( eachExecMethodAttr.Value == SqlExecutionMethod.PrmQueryList_InTransaction.ToString() )
                    {
                        eachExecMethod = SqlExecutionMethod.PrmQueryList_InTransaction;
                    }
                    else if( eachExecMethodAttr.Value == SqlExecutionMethod.PrmQueryList.ToString() )
                    {
                        eachExecMethod = SqlExecutionMethod.PrmQueryList;
                    }
                    else
                    {
                        eachExecMethod = SqlExecutionMethod.SMO;
                    }
                }
                SqlScriptFile oneScriptFile = new SqlScriptFile( filePath, eachExecMethod, sqlQueryList );

                sqlScriptFileList.Add( oneScriptFile );
            }

            return sqlScriptFileList;
        }//end of ReadSqlConfigFile()


        /// <summary>
        /// Returns the app setting when the key exists, otherwise the given default.
        /// </summary>
        public static string ReadConfigString(string key, string defaulValue)
        {
            string returnValue = string.Empty;
            object configValue = ConfigurationManager.AppSettings[key];
            if (configValue != null)
            {
                returnValue = Convert.ToString(configValue);
            }
            else
            {
                returnValue = defaulValue;
            }

            return returnValue;
        }//end of function

        /// <summary>
        /// Convert.ToInt32 throws FormatException for a value that is not an integer instead of
        /// falling back to the default.
        /// </summary>
        public static int ReadConfigInt( string key, int defaulValue)
        {
            int returnValue;
            object configValue = ConfigurationManager.AppSettings[key];
            if (configValue != null)
            {
                returnValue = Convert.ToInt32(configValue);
            }
            else
            {
                returnValue = defaulValue;
            }
            
            return returnValue;
        }//end of function

        /// <summary>
        /// Compares with "True" ignoring case: true, TRUE and True give true, while 1, yes, an
        /// empty value or a missing attribute give false.
        /// </summary>
        public static bool BoolAttrIsTrue( XmlNode fileNode, string booleanAttrName )
        {
            bool returnValue = false;
            XmlNode boolNode = fileNode.Attributes[ booleanAttrName ];
            if( boolNode != null )
            {
                string attrValue = boolNode.Value;
                if( !string.IsNullOrEmpty( attrValue ) )
                {
                    returnValue = ( string.Compare( attrValue, bool.TrueString, true ) == 0 );
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Picks the upgrade or new-install XPath; the isUpgrade flag must match the one given to
        /// GetFilePath, which picks the path attribute name the same way.
        /// </summary>
        public static XmlNodeList GetUpgradeNodes(string configFilePath, bool isUpgrade)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(configFilePath);

            string nodePath;
            if (isUpgrade)
            {
                nodePath = SqlScriptUtils.SQLFILE_XPATH_UPGRADE;
            }
            else
            {
                nodePath = SqlScriptUtils.SQLFILE_XPATH_NEWINSTALL;
            }
            return doc.SelectNodes(nodePath);
        }//end of GetUpgradeNodes()


        /// <summary>
        /// The message names the file type and path, for example "SQL Script file C:\setup\a.sql
        /// not found."
        /// </summary>
        public static void CheckFileExists(string filePath, string fileType )
        {
            FileInfo fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists)
            {
                string msg = string.Format("{0} file {1} not found.", fileType, filePath);
                throw new FileNotFoundException(msg);
            }
        }//end of CheckFileExists()


        /// <summary>
        /// Path.Combine returns the attribute value unchanged when it is already rooted, so an
        /// absolute path in the XML ignores the folder. A node without the expected attribute
        /// throws a NullReferenceException.
        /// </summary>
        public static string GetFilePath(XmlNode fileNode, string folder, bool isUpgrade)
        {
            string returnFile = null;

            if (isUpgrade)
            {
                returnFile = fileNode.Attributes[SQLFILE_PATHATTRIBUTENAME_UPGRADE].Value;
            }
            else
            {
                returnFile = fileNode.Attributes[SQLFILE_PATHATTRIBUTENAME_NEWINSTALL].Value;
            }
            returnFile = Path.Combine(folder, returnFile);

            return returnFile;
        }//end of GetFilePath()

        /// <summary>
        /// The same resolution with the attribute name given directly; ReadSqlConfigFile uses it
        /// for transaction parts.
        /// </summary>
        public static string GetFilePath( XmlNode fileNode, string folder, string pathAttrName )
        {
            return Path.Combine(folder, fileNode.Attributes[ pathAttrName ].Value);
        }//end of GetFilePath()

        /// <summary>
        /// Split multi statements by regular expression Pattern
        /// </summary>
        /// <param name="strScriptPath"></param>
        /// <param name="splitPattern"></param>
        /// <returns></returns>
        public static SqlQueryList SplitStatements(string strScriptPath, string splitPattern)
        {
            // Pieces that are empty or only whitespace are dropped. For "SELECT 1\nGO\nSELECT 2",
            // the split gives "SELECT 1\n" and "\nSELECT 2", which become two queries; a trailing
            // GO adds only an empty piece, which is skipped.
            string sqlCode = SqlScriptUtils.ReadFile(strScriptPath);

            string[] sqlCodeSplitArray = SqlScriptUtils.SplitTextSql(sqlCode, splitPattern);
            SqlQueryList sqlQueryList = new SqlQueryList();
            foreach (string eachSql in sqlCodeSplitArray)
            {
                if (!string.IsNullOrEmpty(eachSql) && (eachSql.Trim().Length > 0))
                {
                    sqlQueryList.Add( new SqlQuery(eachSql) );
                }
            }

            return sqlQueryList;
        } //end of SplitStatements()



        /// <summary>
        /// read file
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string ReadFile(string filePath)
        {
            string returnString;
            // StreamReader detects the encoding from a byte order mark and otherwise reads the
            // file as UTF-8.
            using (StreamReader sr = new StreamReader(filePath))
            {
                returnString = sr.ReadToEnd();
            }
            return returnString;
        }//end of ReadFile()

        public static string[] SplitTextSql(string sqlCode, string splitPattern)
        {
            // Null or empty text gives no pieces at all rather than one empty piece.
            if (string.IsNullOrEmpty(sqlCode))
            {
                return new string[0];
            }

            // The default pattern has no capturing groups, so the GO lines are left out of the
            // result; a configured pattern with groups would add the captured text as extra
            // pieces.
            string[] sqlCodeSplitArray = Regex.Split(sqlCode, splitPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);

            return sqlCodeSplitArray;
        }//end of SplitTextSql()

        #endregion //file methods

        #region logging methods

        /// <summary>
        /// Joins the outer message, the inner exception's full ToString when there is one (which
        /// also carries any deeper inner exceptions) and the outer stack trace.
        /// </summary>
        public static string FormatExceptionMessage(Exception ex)
        {
            string exMessageDetail = "== ERROR ========================= " + Environment.NewLine + ex.Message;
            if (ex.InnerException != null)
            {
                exMessageDetail += Environment.NewLine + "---- Inner Exception ---------------------------- " + Environment.NewLine;
                exMessageDetail += ex.InnerException.ToString();
            }
            exMessageDetail += Environment.NewLine + "---- CALL STACK ---------------------------- " + Environment.NewLine + ex.StackTrace;

            return exMessageDetail;
        }//end of FormatExceptionMessage()

        public static string LogFile
        {
            get { return SetupLog.LanritorSetupLogFile; }
        }//end of prop LogFile

        /// <summary>
        /// Null or empty messages are skipped; surrowndCrLf puts a line break before and after the
        /// message. Any priority other than INFO, WARN or FATAL is written as a warning.
        /// </summary>
        public static void AppendLog(string message, LogPriority priority, bool surrowndCrLf)
        {
            if (string.IsNullOrEmpty(message)) { return; } //not need log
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
        } //end AppendLog()

        #endregion //logging methods
    }
}
