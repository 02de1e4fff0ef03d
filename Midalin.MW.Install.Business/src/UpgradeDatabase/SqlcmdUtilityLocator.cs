/*
 * Finds sqlcmd.exe by reading ODBCToolsPath from the SQL Server 150 client-tools key under HKLM
 * and using the sqlcmd.exe in that folder when both exist. In every other case, including any
 * exception, it returns the bare name "sqlcmd.exe" and leaves finding it to whoever starts the
 * process.
 */
using Microsoft.Win32;
using System;
using System.IO;
using LANRITOR.Setup;

namespace Midalin.MW.Install.Business.UpgradeDatabase
{
    public class SqlcmdUtilityLocator : Interfaces.ISqlcmdUtilityLocator
    {
        public string GetPath()
        {
            //sqlcmd.exe file location: the file is located in the SQL Server ODBCToolsPath folder
            string sqlcmdFilePath = "sqlcmd.exe";
            try
            {
                // Only this version's key is read; other SQL Server client versions are not
                // checked.
                string key = @"SOFTWARE\Microsoft\Microsoft SQL Server\150\Tools\ClientSetup";
                string regEntryName = @"ODBCToolsPath";
                // The helper returns an empty string when the key or value is missing, and
                // Directory.Exists("") is false, so that case lands in the else branch.
                string regEntryValue = GetRegistyVaule(key, regEntryName);
                //Check if sql utility path exist. If yes, set it. If not, return default path.
                if (Directory.Exists(regEntryValue))
                {
                    sqlcmdFilePath = Path.Combine(regEntryValue, "sqlcmd.exe");

                    if (!File.Exists(sqlcmdFilePath))
                    {
                        SetupLog.Fatal("sqlcmd.exe file " + sqlcmdFilePath + " not found.");
                        //file does not exist, return default path
                        sqlcmdFilePath = "sqlcmd.exe";
                    }
                }
                else
                {
                    SetupLog.Info("sqlcmd.exe default installation ODBCToolsPath folder not found.");
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal(string.Format("SqlcmdUtilityLocator - GetPath() exception: {0} not found.", ex));
                sqlcmdFilePath = "sqlcmd.exe";
            }
            return sqlcmdFilePath;
        }

        private string GetRegistyVaule(string key, string registryEntryName)
        {
            string str = "";
            // Opened read-only in the process's default registry view, without the 64-bit
            // redirection helper the SSO check uses.
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(key, false);
            if (registryKey != null)
            {
                object value = registryKey.GetValue(registryEntryName);
                if (value != null)
                    str = value.ToString();
                registryKey.Close();
            }
            return str;
        }
    }
}
