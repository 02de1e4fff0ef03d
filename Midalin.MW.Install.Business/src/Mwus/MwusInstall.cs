/*
 * Checks a SQL Server instance before MWUS is installed and reports whether a message must be
 * shown and whether setup may go on. The public method derives a MWUS connection string from the
 * caller's string and a package folder from the MSI source folder. Both go into private properties
 * that every helper reads, so the helpers work only after that method has set them. If the MWUS
 * catalog exists, its stored version is compared with the file version of a DLL in the package,
 * and a version-keyed entry in SupportedDBUpgradePath.xml decides whether an upgrade is supported.
 * If the catalog is absent, leftover MWUS data or log files in master's folder stop setup.
 */
using Midalin.MW.Install.Business.UpgradeDatabase;
using LANRITOR.Security;
using LANRITOR.Setup;
using Microsoft.ApplicationBlocks.Data;
using Microsoft.Win32;
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;

namespace Midalin.MW.Install.Business.Mwus
{
    /// <summary>
    /// Exposed to COM callers; the three private properties carry state from the public method to
    /// its helpers within one call.
    /// </summary>
    [ComVisible(true)]
    public class MwusInstall
    {
        /// <summary>
        /// Caller's connection string with the catalog set to MWUS and Windows authentication
        /// forced.
        /// </summary>
        private string mwusConnectionString { get; set; }
        /// <summary>
        /// Mwus folder beside the MSI source folder; it holds the version DLL, the upgrade-path XML
        /// and the Script folder.
        /// </summary>
        private string mwusPackageDir { get; set; }
        /// <summary>
        /// Message text that reaches the caller only on a path that asks for confirmation.
        /// </summary>
        private string outInfo { get; set; }

        /// <summary>
        /// Returns true when outMessage must be shown. Same version gives a prompt and go on, a
        /// supported upgrade gives a prompt and go on, an unsupported version gives a message and
        /// stop, no catalog with leftover files gives a message and stop, and no catalog with no
        /// files gives silence and go on.
        /// </summary>
        public bool NeedToShowInfoWithMwusDatabaseDetection(string scConnectionString, string scMsiSourceDir, out string outMessage, out bool canContinue)
        {
            bool needAskForConfirmation = false;
            canContinue = true;
            outMessage = "";

            SetupLog.Info("Checking MWUS database...");

            try
            {
                outInfo = "";

                mwusConnectionString = GetMwusConnectionString(scConnectionString);
                // A source folder of C:\Setup\SC gives C:\Setup\SC\..\Mwus, which file APIs
                // resolve to C:\Setup\Mwus.
                mwusPackageDir = Path.Combine(scMsiSourceDir, @"..\Mwus");

                // Existence is judged first by whether a connection to the MWUS catalog opens; if
                // it does not, master is asked whether the catalog is registered.
                if (DoesMwusDatabaseExist())
                {
                    string mwusDBVersion = GetMwusDBVersion();
                    string appVersion = GetCurrentMwusApplicationVersion();

                    if (new Version(mwusDBVersion) == new Version(appVersion))
                    {
                        needAskForConfirmation = true;
                        canContinue = true;
                        outInfo =
                            string.Format("Detected existing MWUS database version {0} is the same as the current MWUS installation version. " +
                                        "MWUS Database creation will be skipped.{1}{2}Do you want to continue?", mwusDBVersion, Environment.NewLine, Environment.NewLine);
                    }
                    else if (IsSupportedMwusDatabaseUpgrade(mwusDBVersion))
                    {
                        // Supported means the upgrade XML maps this exact version string to a
                        // script file that is present on disk.
                        needAskForConfirmation = true;
                        canContinue = true;
                        outInfo =
                            string.Format("Existing MWUS database {0} will be upgraded at the end of Service Center MWUS installation. {1}{2}Do you want to continue?",
                                        mwusDBVersion, Environment.NewLine, Environment.NewLine);
                    }
                    else
                    {
                        // The stored version differs from the package version and has no upgrade
                        // mapping, so setup must stop.
                        needAskForConfirmation = true;
                        canContinue = false;
                        outInfo = string.Format("Detected not supported MWUS database upgrade version {0}.", mwusDBVersion);
                    }
                }
                else
                {
                    string dbFilePath;
                    // Reached when neither opening MWUS nor the lookup in master finds the
                    // catalog. Leftover MWUS files make the user delete them before setup can go
                    // on.
                    if (DoesMwusDBFileExist(out dbFilePath))
                    {
                        canContinue = false;
                        needAskForConfirmation = true;
                        outInfo = string.Format("Please delete MWUS database files from {0}", dbFilePath);
                    }
                    else
                    {
                        canContinue = true; //There is no mwus database exists, need to create new if sc wants to use mwus.
                        needAskForConfirmation = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the checks, such as a missing DLL, an unreadable XML file or an
                // unparsable version, is logged and treated as nothing to report, so setup goes on
                // without a prompt.
                canContinue = true;
                needAskForConfirmation = false;
                SetupLog.Fatal(string.Format("CheckdMwusDatabase() Exception: {0}", ex.ToString()));
            }

            // outMessage stays empty unless a confirmation is needed.
            if (needAskForConfirmation)
            {
                outMessage = outInfo;
            }

            return needAskForConfirmation;
        }

        /// <summary>
        /// Server and other keys come from the caller's string; integrated security makes the
        /// connection use the Windows identity that runs setup.
        /// </summary>
        private string GetMwusConnectionString(string connectionString)
        {
            SqlConnectionStringBuilder sqlStrBuilder = new SqlConnectionStringBuilder(connectionString);
            sqlStrBuilder.IntegratedSecurity = true;
            sqlStrBuilder.InitialCatalog = "MWUS";

            return sqlStrBuilder.ConnectionString;
        }

        /// <summary>
        /// Reads the MwusVersion row of the MWUS Configuration table; a CommandTimeout of 0 waits
        /// without limit. If no row matches, ExecuteScalar returns null and the ToString call
        /// throws to the caller.
        /// </summary>
        private string GetMwusDBVersion()
        {
            string mwusDBVersion = "";

            string sqlGetMwusVersion = "SELECT [ConfigurationValue] FROM [Configuration] where [ConfigurationKey] = 'MwusVersion'";

            using (SqlConnection mwusConn = new SqlConnection(mwusConnectionString))
            {
                using (SqlCommand sqlCmd = new SqlCommand(sqlGetMwusVersion, mwusConn))
                {
                    sqlCmd.CommandTimeout = 0;
                    mwusConn.Open();
                    mwusDBVersion = sqlCmd.ExecuteScalar().ToString();
                }
            }
            return mwusDBVersion;
        }

        /// <summary>
        /// The package version is the FileVersion resource of this DLL. GetVersionInfo throws
        /// FileNotFoundException if the DLL is absent.
        /// </summary>
        private string GetCurrentMwusApplicationVersion()
        {
            string mwusDllFilePath = Path.Combine(mwusPackageDir, "Midalin.Mwus.Install.Business.dll");
            return FileVersionInfo.GetVersionInfo(mwusDllFilePath).FileVersion;
        }

        private bool DoesMwusDatabaseExist()
        {
            bool MwusDatabaseExisted = false;
            using (SqlConnection mwusConn = new SqlConnection(mwusConnectionString))
            {
                try
                {
                    mwusConn.Open();
                    MwusDatabaseExisted = true;
                }
                catch (Exception)
                {
                    // Opening can fail even when the catalog exists, for example when it is
                    // offline or this login cannot reach it, so master is asked. If master also
                    // fails, the exception goes up to the caller's catch.
                    MwusDatabaseExisted = IsMwusDatabaseRegistered();
                }
            }
            return MwusDatabaseExisted;
        }

        /// <summary>
        /// DB_ID returns NULL for an unknown name, so any non-null value means the server lists a
        /// MWUS catalog.
        /// </summary>
        private bool IsMwusDatabaseRegistered()
        {
            SqlConnectionStringBuilder masterBuilder = new SqlConnectionStringBuilder(mwusConnectionString);
            masterBuilder.InitialCatalog = "master";
            using (SqlConnection masterConn = new SqlConnection(masterBuilder.ConnectionString))
            {
                using (SqlCommand sqlCmd = new SqlCommand("SELECT DB_ID('MWUS')", masterConn))
                {
                    masterConn.Open();
                    object outObj = sqlCmd.ExecuteScalar();
                    return outObj != null && outObj != DBNull.Value;
                }
            }
        }

        /// <summary>
        /// A version with no entry yields an empty path; an entry whose script file is missing also
        /// counts as unsupported.
        /// </summary>
        private bool IsSupportedMwusDatabaseUpgrade(string mwusDBVersion)
        {
            string xmlPath = GetUpgradeFilesXmlPath(mwusDBVersion);
            if (!string.IsNullOrEmpty(xmlPath) && File.Exists(xmlPath))
            {
                return true;
            }

            return false;
        }

        private string GetUpgradeFilesXmlPath(string mwusDBVersion)
        {
            string upgradeXmlPath = "";

            string xmlPathFile = GetSupportedDBUpgradePathXmlFilePath();
            XmlDocument upgradePathsDoc = new XmlDocument();
            // With no resolver, external DTDs or entities named in the file are not fetched.
            upgradePathsDoc.XmlResolver = null;
            upgradePathsDoc.Load(xmlPathFile);

            string xPath = string.Format("//configuration/{0}/add[@key=\"{1}\"]",
                                         "MWUS",
                                         mwusDBVersion);
            XmlNode upgradeNode = upgradePathsDoc.SelectSingleNode(xPath);
            if (upgradeNode != null)
            {
                upgradeXmlPath = upgradeNode.Attributes["value"].Value;

                string scriptFolder = GetUpgradeScriptFolder();
                upgradeXmlPath = Path.Combine(scriptFolder, upgradeXmlPath);
            }

            return upgradeXmlPath;
        }

        private string GetSupportedDBUpgradePathXmlFilePath()
        {
            return Path.Combine(mwusPackageDir, "SupportedDBUpgradePath.xml");
        }

        private string GetUpgradeScriptFolder()
        {
            return Path.Combine(mwusPackageDir, "Script");
        }

        /// <summary>
        /// Checks four fixed MWUS file names in the folder that holds master's data file. Any
        /// failure is logged as a warning and reported as no files, so errors here never block
        /// setup.
        /// </summary>
        private bool DoesMwusDBFileExist(out string databaseFilePath)
        {
            bool dbFileExisted = false;
            databaseFilePath = "";

            try
            {
                // The logical name 'master' picks master's data file; its folder stands for the
                // place where MWUS files would be searched.
                string sqlDBFilePath = "select physical_name from sys.master_files where name = 'master'";

                SqlConnectionStringBuilder sqlConnectionStringBuilder = new SqlConnectionStringBuilder(mwusConnectionString);
                sqlConnectionStringBuilder.IntegratedSecurity = true;
                sqlConnectionStringBuilder.InitialCatalog = "master"; //SC using Master database, we only read this database file path.

                using (SqlConnection mwusConn = new SqlConnection(sqlConnectionStringBuilder.ConnectionString))
                {
                    using (SqlCommand sqlCmd = new SqlCommand(sqlDBFilePath, mwusConn))
                    {
                        sqlCmd.CommandTimeout = 0;

                        mwusConn.Open();

                        object outObj = sqlCmd.ExecuteScalar();
                        if (outObj != null)
                        {
                            // A physical_name of D:\Data\master.mdf gives the folder D:\Data.
                            databaseFilePath = Path.GetDirectoryName(outObj.ToString());

                            string mwusDatabaseFile = Path.Combine(databaseFilePath, "MWUS.mdf");
                            string mwusDatabaseLogFile = Path.Combine(databaseFilePath, "MWUS_log.LDF");

                            string mwusDatabasePrimaryFile = Path.Combine(databaseFilePath, "MWUS_Primary.mdf");
                            string mwusDatabasePrimaryLogFile = Path.Combine(databaseFilePath, "MWUS_Primary.ldf");

                            // Either naming pair counts, and a single file of the four is enough.
                            if (File.Exists(mwusDatabaseFile) || File.Exists(mwusDatabaseLogFile) ||
                                File.Exists(mwusDatabasePrimaryFile) || File.Exists(mwusDatabasePrimaryLogFile))
                            {
                                dbFileExisted = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                dbFileExisted = false;
                SetupLog.Warn("DoesMwusDBFileExist() Exception: " + ex.ToString());
            }

            return dbFileExisted;
        }
    }
}
