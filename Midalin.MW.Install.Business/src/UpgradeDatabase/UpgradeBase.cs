/*
 * Base class for one database upgrade run. The constructor copies name, connection string and
 * version from an MWUpgrade and sets Succeeded to true; UpgradeDB then runs the subclass's
 * DoUpgrade between setting Finished to false and to true, and turns any exception into Succeeded
 * = false. The abstract hooks leave dirty-state records and script execution to subclasses, while
 * the other members are SQL Server helpers: database existence, connection and sysadmin checks,
 * the server's data folder, server and user names from the connection string, and the first
 * version each product upgrades with its main script file.
 */
using System;
using Microsoft.ApplicationBlocks.Data;
using System.Data;
using System.Data.SqlClient;
using Midalin.MW.Install.Business.SqlScript;
using LANRITOR.Setup;
using System.Transactions;
using System.IO;

namespace Midalin.MW.Install.Business.UpgradeDatabase
{
    public abstract class UpgradeBase
    {
        #region Properties

        /// <summary>
        /// Becomes true once DoUpgrade has returned or thrown inside UpgradeDB.
        /// </summary>
        public bool Finished
        {
            get;
            set;
        }
        /// <summary>
        /// Set by UpdateStatusString, which also logs it.
        /// </summary>
        public string Status
        {
            get;
            set;
        }

        public string DbName
        {
            get;
            set;
        }

        public Version DBVersion
        {
            get;
            set;
        }

        public string DBConnectionString
        {
            get;
            set;
        }

        public DBProductInitial ProductInitial
        {
            get;
            set;
        }

        public bool IsSCUpgradeTest
        {
            get;
            set;
        }

        /// <summary>
        /// Parsed from DBConnectionString on every read; a malformed string throws.
        /// </summary>
        public string SQLServerName
        {
            get
            {
                return GetSQLServerName(DBConnectionString);
            }
        }

        /// <summary>
        /// Starts true in the constructor; UpgradeDB only ever sets it to false.
        /// </summary>
        public bool Succeeded { get; set; }

        public bool SucceededWithWarning { get; set; }
        #endregion

        #region "Hooks"
        /// <summary>
        /// Any exception thrown by an override is caught and logged by UpgradeDB.
        /// </summary>
        public abstract void DoUpgrade();
        public abstract void SaveDirtyInfoToDB(String strScriptPath, String strDbName, String strConnectionString, bool bIsDirty);
        public abstract bool WasFailedFromPreviousUpgrade(String strDbName, String strConnectionString, out string strFailureSQLFileName);
        public abstract bool ExecuteScriptFromSQL(SqlConnection upgradeConnection, String strVarDBName, String strSQLFileName, bool bReplaceDBName, out string strError);
        public abstract bool WasFailedFromSqlcmdUpgrade(string dbName);
        public abstract Version GetDirtyFromVersion(string dbName);
        public abstract void SaveSqlcmdDirtyInfoToDB(string dbName, Version failureFromVersion, bool bIsDirty);
        #endregion

        #region Methods

        public UpgradeBase(DBProductInitial productInitial, MWUpgrade mwUpgrade)
        {
            // A null mwUpgrade throws at the first assignment, which is caught and logged, so
            // every property keeps its default and Succeeded stays false.
            try
            {
                this.DbName = mwUpgrade.DBName;
                this.DBConnectionString = mwUpgrade.ConnectionString;
                this.DBVersion = mwUpgrade.ExistingDBVersion;
                this.ProductInitial = productInitial;
                this.Succeeded = true;
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("UpgradeDatabase constructor exception - Database does not exist." + Environment.NewLine + ex.Message);
            }
        }

         /// <summary>
        /// Upgrade database
        /// </summary>
        public void UpgradeDB()
        {
            try
            {
                this.Finished = false;
                this.DoUpgrade();
                this.Finished = true;
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("UpgradeDB Exception: " + ex.ToString());
                Succeeded = false;
                this.Finished = true;
            }
        }

        public void UpdateStatusString(String status)
        {
            Status = String.Format("Upgrading {0} - {1} - {2}", DbName, DBVersion, status);
            SetupLog.Info(Status);
        }

        public Version GetMainFileSupportFromVersion(DBProductInitial productInitial)
        {
            // A product not listed below falls back to the database's current version.
            Version fileSupportFrom = DBVersion;
            switch (productInitial)
            {
                case DBProductInitial.SCMaster:
                    fileSupportFrom = new System.Version(UpgradeUtils.InitialVersionUsingMainFile_SCMaster);
                    break;
                case DBProductInitial.SCData:
                    fileSupportFrom = new System.Version(UpgradeUtils.InitialVersionUsingMainFile_SCData);
                    break;

                case DBProductInitial.OM:
                    fileSupportFrom = new System.Version(UpgradeUtils.InitialVersionUsingMainFile_MWData_Express);
                    break;

                case DBProductInitial.DM:
                    fileSupportFrom = new System.Version(UpgradeUtils.InitialVersionUsingMainFile_MWData_CE);
                    break;
            }
            return fileSupportFrom;
        }


        public bool GetDBDefaultDataDir(String strConnectionString, out String strFileLocation)
        {
            bool bRes = true;
            strFileLocation = "";

            try
            {
                // sp_helpfile lists the files of the master database; the folder of the filename
                // in the first row is returned.
                String sqlText = "USE master EXEC sp_helpfile master";
                DataSet rsltDs = SqlHelper.ExecuteDataset(strConnectionString, CommandType.Text, sqlText);
                if (rsltDs != null && rsltDs.Tables.Count > 0)
                {
                    // A result table with no rows makes Rows[0] throw; the catch clears the
                    // location and returns false.
                    strFileLocation = rsltDs.Tables[0].Rows[0]["filename"].ToString();
                }
                strFileLocation = System.IO.Path.GetDirectoryName(strFileLocation);
            }
            catch (Exception ex)
            {
                strFileLocation = "";
                SetupLog.Fatal("GetDBDefaultDataDir()- Exception: " + ex.Message);
                bRes = false;
            }

            return bRes;
        }

        public static bool DoesDatabaseExist(string strConnectionString, string strDbName, ref string strError)
        {
            // strError is written only when an exception occurs; otherwise the caller's value is
            // left as passed. A null connection string throws at Length and is caught, giving
            // false.
            bool dbExist = false;
            try
            {
                if (strConnectionString.Length > 0)
                {
                    // The name goes in as a parameter; any matching row in sysdatabases counts as
                    // existing.
                    String sqlText = "USE master SELECT * FROM sysdatabases WHERE name = @DBName";
                    SqlParameter[] objParams = new SqlParameter[1];

                    objParams[0] = new SqlParameter("@DBName", strDbName);

                    DataSet rsltDS = SqlHelper.ExecuteDataset(strConnectionString, CommandType.Text, sqlText, objParams);
                    if (rsltDS != null && rsltDS.Tables.Count > 0 && rsltDS.Tables[0].Rows.Count > 0)
                    {
                        dbExist = true;
                    }

                }
                else
                {
                    SetupLog.Fatal(String.Format("Connection string is empty!"));
                    dbExist = false;
                }
            }
            catch (Exception ex)
            {
                strError = "DoesDatabaseExist() Exception: " + ex.ToString();
                SetupLog.Fatal(strError);
                dbExist = false;
            }

            return dbExist;
        }

        public static bool IsDBConnectionOK(String strConnectionString, out String strError)
        {
            // Succeeds only if a connection can be opened; the using block closes it again. The
            // inner catch covers Open, the outer one the constructor, such as a malformed
            // connection string.
            strError = "";
            bool bRes = true;

            try
            {
                using (SqlConnection readConn = new SqlConnection(strConnectionString))
                {
                    if (readConn != null)
                    {
                        try
                        {
                            readConn.Open();
                        }
                        catch (Exception ex1)
                        {
                            strError = ex1.Message;
                            SetupLog.Fatal("IsDBConnectionOK() Exception: " + ex1.ToString());
                            bRes = false;
                        }
                    }
                }// using
            }
            catch (Exception ex2)
            {
                strError = ex2.Message;
                SetupLog.Fatal("IsDBConnectionOK Exception: " + ex2.ToString());
                bRes = false;
            }
            return bRes;
        }

        public static String GetSQLServerName(String connectionString)
        {
            String strServerName = "";

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);

            // No catch: a malformed connection string throws to the caller.
            strServerName = builder.DataSource;
            return strServerName;
        }

        public static String GetCurrentUser()
        {
            return Environment.GetEnvironmentVariable("USERDOMAIN") + "\\" + Environment.GetEnvironmentVariable("USERNAME");
        }

        public static bool IsConnectionPermissionOK(String strConnectionString)
        {
            bool bRes = false;
            try
            {
                // IS_SRVROLEMEMBER returns 1, 0 or NULL; NULL arrives as DBNull, the int cast
                // throws, and the catch returns false.
                int isSysAdmin = (int)SqlHelper.ExecuteScalar(strConnectionString, CommandType.Text, "SELECT IS_SRVROLEMEMBER ('sysadmin') as bIsSysAdmin");

                if (isSysAdmin == 1) //If IsSysAdmin == 0, the user is not a member of the sysadmin fixed server role.
                {
                    bRes = true;
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("IsConnectionPermissionOK() Exception: " + ex.ToString());
                bRes = false;
            }

            return bRes;
        }

        public static String GetSQLUserAccount(String strConnectionString)
        {
            String strUser = "";

            try
            {
                SqlConnectionStringBuilder sqlConnectionStringBuilder = new SqlConnectionStringBuilder(strConnectionString);
                // Integrated security means the Windows account of this process; otherwise the
                // User ID from the string. On a parse error a warning is logged and the empty
                // string is returned.
                if (sqlConnectionStringBuilder.IntegratedSecurity)
                {
                    strUser = GetCurrentUser();
                }
                else
                {
                    strUser = sqlConnectionStringBuilder.UserID;
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn("GetSQLUserAccount() Exception: " + ex.ToString());
            }
            return strUser;
        }

        private static bool IsSQLAccountSysAdmin(String strConnectionString, String strSqlUser)
        {
            bool bRes = true;

            try
            {
                SqlParameter[] objParams = new SqlParameter[1];
                objParams[0] = new SqlParameter("@LoginID", strSqlUser);

                // The login is looked up in master..syslogins; only a row whose sysadmin column is
                // 1 counts as an administrator, and a missing row gives false.
                String str = "select sysadmin from master..syslogins where loginname = @LoginID";

                Object rslt = SqlHelper.ExecuteScalar(strConnectionString, CommandType.Text, str, objParams);
                if (rslt != null && Convert.ToInt32(rslt) == 1)
                {
                    bRes = true;
                }
                else
                {
                    bRes = false;
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn("Failed to check the SQL user's privilege  - " + strSqlUser + Environment.NewLine + ex.ToString());
            }
            return bRes;
        }
        #endregion
    }
}
