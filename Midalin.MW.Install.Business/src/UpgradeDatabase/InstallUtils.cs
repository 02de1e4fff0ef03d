/*
 * Provides helpers for database upgrade setup. They load a SQL script as a stream from a folder or
 * from this assembly's embedded resources, build a per-product temp folder path, and read the SC
 * connection string from the registry. The embedded-resource and registry helpers log their
 * failures and return null or an empty string instead of throwing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using Microsoft.Win32;
using LANRITOR.Setup;
using System.Linq;

namespace Midalin.MW.Install.Business.UpgradeDatabase
{
    public class InstallUtils
    {
        /// <summary>
        /// The call ("C:\Sql", "a.sql") reads C:\Sql\a.sql only if that file exists; otherwise the
        /// resource named with a.sql is tried.
        /// </summary>
        public static System.IO.Stream GetSQLStream(string strSqlPath, string strSqlFileName)
        {
            //if the SQL path is empty, or the file is not there, we will still try from embeded resource. 
            if (strSqlPath.Length == 0 || !System.IO.Directory.Exists(strSqlPath) || !System.IO.File.Exists(System.IO.Path.Combine(strSqlPath, strSqlFileName)))
            {
                return GetSQLStreamEmbeded(strSqlFileName);
            }
            else
            {
                return SetupHelper.GetSQLStreamFromFile(System.IO.Path.Combine(strSqlPath, strSqlFileName));
            }
        }

        /// <summary>
        /// The resource name is the fixed namespace prefix plus the file name and must match
        /// exactly. GetManifestResourceStream returns null for an unknown name, and that null is
        /// passed back to the caller. A returned stream belongs to the caller, who must dispose it.
        /// </summary>
        public static System.IO.Stream GetSQLStreamEmbeded(string strSqlFileName)
        {
            SetupLog.Info("GetSQLStream from embedded source");
            System.IO.Stream strmSql = null;
            try
            {
                Assembly objAssem = Assembly.GetExecutingAssembly();

                //retrieve
                strmSql = objAssem.GetManifestResourceStream("Midalin.MW.Install.DataAccess.SQL." + strSqlFileName);
            }
            catch (System.Exception ex)
            {
                SetupLog.Fatal("UpgradeDatabase - GetSQLStreamEmbeded() exception: " + System.Environment.NewLine + ex.ToString());
            }
            return strmSql;
        }



        /// <summary>
        /// Temp set to C:\Tmp with the initial "SC" gives C:\Tmp\LANRITORSCSQLTemp. Only the path
        /// is built and no folder is created. If Temp is unset, Path.Combine receives null and
        /// throws.
        /// </summary>
        public static string GetTempSQLPath(string strProductInitial)
        {
            string strSqlPath= System.Environment.GetEnvironmentVariable("Temp");
            strSqlPath = System.IO.Path.Combine(strSqlPath, "LANRITOR" + strProductInitial + "SQLTemp");
            return strSqlPath;
        }

        /// <summary>
        /// Any exception is logged by its message only and yields an empty string, so callers must
        /// read empty as not found.
        /// </summary>
        public static string GetSCConnectionStringFromRegistry()
        {
            string strConnectionString=string.Empty;

            try
            {
                strConnectionString = new LANRITOR.Common.DatabaseConfigUtil().GetConnectionStringFromRegistry();
            }
            catch (System.Exception ex)
            {
                strConnectionString = "";
                SetupLog.Fatal("UpgradeDatabase-GetSCConnectionStringFromRegistry()  " + ex.Message);
            }

            return strConnectionString;
        }

        /// <summary>
        /// Builds text only and runs nothing. The batch makes ten passes, and each pass kills one
        /// session attached to SCMaster whose spid is above 50, the range SQL Server uses for user
        /// sessions.
        /// </summary>
        private string GetKillSqlProcessScriptForRunningOnSSMSForTesting()
        {
            string killSql = @"
                        declare @DbName sysname     
                        set @DbName = 'SCMaster'

                        declare @spid   varchar(10)
                               ,@sql nvarchar(1000)

                        declare @loopNum int
                        set @loopNum = 0
                        while @loopNum < 10
                        begin
	                        set @loopNum= @loopNum +1
	                        set @spid =  (
	                        select  top(1) s.spid
	                         from sys.sysprocesses   s
	                        where dbid = db_id(@DbName)
	                        and spid > 50
	                        )
	                        set @sql = 'kill ' + @spid
	                        exec (@sql)
	                        print 'killed ' + @spid
                        end

            ";

            return killSql;
        }
    }

}
