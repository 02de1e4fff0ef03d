/*
 * Runs a SQL script file against one database through the sqlcmd command-line tool. LaunchSqlCmd
 * turns the stored connection string into login switches, reads the target database from the
 * "DatabaseName" entry of SqlCommandVariableValues, passes every entry of that dictionary as a -v
 * variable, optionally adds an output file under LogFileRootFolder, and starts the executable that
 * SqlcmdUtilityLocator finds as a hidden process. Callers fill SqlCommandVariableValues, and set
 * LogFileRootFolder if they want a log file, before calling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using LANRITOR.Setup;

using Midalin.MW.Install.Business.SqlScript;

namespace Midalin.MW.Install.Business.UpgradeDatabase
{
    public class MWUpgradeUsingSqlcmd
    {
        public static string MainSqlFileName = "Main.sql";

        private string ConnectionString { get; set; }
        //Where to store logs created from sqlcmd. If it is empty, i.e. default, no new log file will be created and to console mode.
        public string LogFileRootFolder { get; set; }

        /// <summary>
        /// Keys become sqlcmd variable names and are appended unquoted; a "DatabaseName" key must
        /// exist or LaunchSqlCmd throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, string> SqlCommandVariableValues = new Dictionary<string, string>();

        public MWUpgradeUsingSqlcmd(string connectionString)
        {
            ConnectionString = connectionString;
            // Parsing here makes a malformed connection string throw from the constructor.
            SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder(ConnectionString);
        }

        public bool LaunchSqlCmd(string sqlFilePath, string toFolder, string workingDirectory, bool createNewLogFIle = false)
        {
            SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder(ConnectionString);
            StringBuilder sb = new StringBuilder();
            string fileSystemSeparator = " ";
            //build sqlCmd parameters
            if (connectionBuilder.IntegratedSecurity)
            {
                // -E logs in with the Windows identity of the process; the else branch passes the
                // SQL login and password as -U and -P.
                sb.Append("-S " + QuoteArgument(connectionBuilder.DataSource) + " -E");
            }
            else
            {
                sb.Append("-S " + QuoteArgument(connectionBuilder.DataSource) + " -U " + QuoteArgument(connectionBuilder.UserID) + " -P " + QuoteArgument(connectionBuilder.Password));
            }

            string dbName = SqlCommandVariableValues["DatabaseName"];
            sb.Append(fileSystemSeparator);
            sb.Append("-d " + QuoteArgument(dbName));
            sb.Append(fileSystemSeparator);
            sb.Append("-i " + "\"" + sqlFilePath + "\"");

            if (createNewLogFIle)
            {
                // Without a root folder no -o switch is added, so sqlcmd writes to standard
                // output.
                if (string.IsNullOrEmpty(LogFileRootFolder))
                {
                    SetupLog.Warn("sqlcmd.exe LogFileRootFolder path is empty.");
                }
                else
                {
                    //sqlcmd database log file equal to [SCInstallLocation]\Managed Workplace.Setup\DBUpgradeLog\{DbName}\{toFolder}
                    string sqlcmdLogFilePath = GetSqlcmdDBLogFilePath(dbName, toFolder);
                    SetupLog.Info("sqlcmd.exe logFilePath path: " + sqlcmdLogFilePath);
                    sb.Append(fileSystemSeparator);
                    sb.Append("-o " + "\"" + sqlcmdLogFilePath + "\"");
                }
            }

            sb.Append(fileSystemSeparator);
            // Fixed switches: -l 30 is a 30-second login timeout, -I turns on quoted identifiers,
            // -t 0 removes the query timeout, -a 32767 requests the largest packet size and -f
            // 65001 reads and writes UTF-8.
            sb.Append("-l 30");
            sb.Append(fileSystemSeparator);
            sb.Append("-I");
            sb.Append(fileSystemSeparator);
            sb.Append("-t 0");
            sb.Append(fileSystemSeparator);
            sb.Append("-a 32767");
            sb.Append(fileSystemSeparator);
            sb.Append("-f 65001");

            foreach (var item in SqlCommandVariableValues.Keys)
            {
                sb.Append(" -v " + item + "=" + QuoteArgument(SqlCommandVariableValues[item]));
            }

            //launch sqlcmd process
            SqlcmdUtilityLocator sqlcmdUtilityLocator = new SqlcmdUtilityLocator();
            string sqlcmdFilePath = sqlcmdUtilityLocator.GetPath();
            SetupLog.Info("sqlcmd.exe file path: " + sqlcmdFilePath);
            // The result is whatever the process helper reports; nothing else is checked here.
            return SetupHelper.StartHiddenProcessWithStandardOutputToSetupLog(sqlcmdFilePath, sb.ToString(), workingDirectory, false, false);
        }

        //Quote a value as a single command line argument, escaping embedded quotes and backslashes.
        private static string QuoteArgument(string value)
        {
            // Follows the Windows command-line rules, where backslashes are literal unless they
            // come before a quote. Null becomes an empty quoted argument. Example: a"b\ becomes
            // "a\"b\\".
            value = value ?? string.Empty;
            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // A run of n backslashes before a quote becomes 2n+1 so the quote stays literal;
                // before any other character the run is kept as is.
                quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                quoted.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so they do not escape the closing quote.
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        //Create new db level log file
        private string GetSqlcmdDBLogFilePath(string dbName, string toFolderName)
        {
            // Trimmed because the name is used as both a folder name and a file name.
            dbName = dbName.Trim();
            //Ex. [SCInstallLocation]\Managed Workplace.Setup\DBUpgradeLog\MWData            
            string scSetupFolderPath = Path.Combine(LogFileRootFolder, dbName);
            // Each level is created when missing, giving
            // LogFileRootFolder\<db>\<toFolder>\<db>.log.
            if (!Directory.Exists(scSetupFolderPath)) { Directory.CreateDirectory(scSetupFolderPath); }

            //Ex. [SCInstallLocation]\Managed Workplace.Setup\DBUpgradeLog\MWData\{toFolderName}
            scSetupFolderPath = Path.Combine(scSetupFolderPath, toFolderName);
            if (!Directory.Exists(scSetupFolderPath)) { Directory.CreateDirectory(scSetupFolderPath); }

            //Ex. [SCInstallLocation]\Managed Workplace.Setup\DBUpgradeLog\MWData\{toFolderName}\MWData.log
            string scSetupFilePath = Path.Combine(scSetupFolderPath, dbName + ".log");

            //If a file exist, create second log file with ontained unique value to avoid log file's data override.
            if (File.Exists(scSetupFilePath))
            {
                // When <db>.log already exists the name gets the current tick count, e.g.
                // MWData_<ticks>.log, so earlier logs are kept.
                scSetupFilePath = Path.Combine(scSetupFolderPath, dbName + "_" + DateTime.Now.Ticks.ToString() + ".log");
            }
            return scSetupFilePath;
        }
    }
}
