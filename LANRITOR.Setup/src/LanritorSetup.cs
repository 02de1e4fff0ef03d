/*
 * Setup helpers that manage files next to the assembly that constructs them. ConfigFile writes
 * that assembly's .exe.config from an embedded resource or deletes it, and InstallStateFile backs
 * up, restores and removes its .InstallState file. Both derive from Installer, whose WriteLogEntry
 * writes to the Windows Application event log and then to SetupLog. Each constructor captures the
 * calling assembly and whether its files exist, and those existence flags are not updated by later
 * operations.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;
using System.Text.RegularExpressions;

namespace LANRITOR.Setup
{
    /// <summary>
    /// Install the ManagedWorkplace Service Center's configuration file.  
    /// We need this config file to configure the .NET Framework appropriately under which .NET SC runs.
    ///</summary>
    public class ConfigFile : Installer
    {
        /// <summary>
        /// Assembly that constructed this object; its folder, simple name and embedded resources
        /// decide which config file is handled.
        /// </summary>
        System.Reflection.Assembly asm;
        System.IO.FileInfo configFI;
        string sAsmFolder;
        bool m_ConfigFileExists;

        public ConfigFile()
        {
            configFI = null;

            // GetCallingAssembly names the assembly of the code calling this constructor, so an
            // object created from another assembly targets that assembly's config.
            asm = System.Reflection.Assembly.GetCallingAssembly();
            sAsmFolder = System.IO.Path.GetDirectoryName(asm.Location) + "\\";
            string sAsmNameLessExtension = asm.FullName;
            string[] s1 = sAsmNameLessExtension.Split(',');
            ////Take the first element which is the name from the fullname
            if (s1.Length > 0)
            {
                sAsmNameLessExtension = s1[0];
            }
            configFI = new FileInfo(sAsmFolder + sAsmNameLessExtension + ".exe.config");
            // Snapshot taken here; Exists keeps returning it even after Delete or Extract.
            if (configFI.Exists)
            {
                m_ConfigFileExists = true;
            }
            else
            {
                m_ConfigFileExists = false;
            }

        }

        /// <summary>
        /// Returns true when the file is absent or was deleted; a failure is logged and gives
        /// false.
        /// </summary>
        public bool Delete()
        {
            bool success = true;
            try
            {
                if (configFI.Exists)
                {
                    configFI.Delete();
                }
            }
            catch (Exception ex) 
            {
                WriteLogEntry(ex.Message + ex.StackTrace, EventLogEntryType.Error);
                success = false;
            }
            return success;
        }

        public bool Exists
        {
            get { return m_ConfigFileExists; }
        }

        /// <summary>
        /// Overwrites the config file with the embedded resource text, UTF-8 encoded; the result
        /// reports only whether the file exists afterwards, so an older file left in place after a
        /// failed resource read still yields true.
        /// </summary>
        public bool Extract()
        {
            bool success = false;
            FileStream newFS = null;
            StreamReader strRdr = null;
            StreamWriter strWrtr = null;
            try
            {
                // The resource is read before the file is created, so a missing or unreadable
                // resource leaves the existing file untouched.
                System.IO.Stream str = asm.GetManifestResourceStream(GetFullConfigManifestName());
                strRdr = new StreamReader(str, System.Text.Encoding.UTF8);
                string configText = strRdr.ReadToEnd();
                // FileMode.Create truncates an existing file, and FileShare.None keeps other
                // openers out while writing.
                newFS = new FileStream(configFI.ToString(), FileMode.Create, FileAccess.Write, FileShare.None);
                strWrtr = new StreamWriter(newFS, System.Text.Encoding.UTF8);
                if (strRdr != null)
                {
                    strWrtr.Write(configText);
                }
            }
            catch (Exception ex)
            {
                WriteLogEntry(ex.Message + ex.StackTrace, EventLogEntryType.Error);
            }
            finally
            {
                // Closing the writer also closes newFS, so newFS is closed directly only when the
                // writer was never created.
                if (strWrtr != null)
                {
                    strWrtr.Flush();
                    newFS.Flush();
                    strWrtr.Close();
                }
                else if (newFS != null)
                {
                    newFS.Close();
                }
                if (strRdr != null)
                {
                    strRdr.Close();
                }
                newFS = null;
                strRdr = null;
                strWrtr = null;
            }
            // Refresh is needed because FileInfo caches Exists from its first query.
            configFI.Refresh();
            if (configFI.Exists)
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Builds the assembly's simple name plus .exe.config and tests each resource name against
        /// it as a regular expression, so the dots match any character and a match anywhere in the
        /// name counts; when several resources match, the last one listed wins, and none throws.
        /// </summary>
        private string GetFullConfigManifestName()
        {
            //We expect it to be in the format
            //MWAssemblyName.Compos.EmbeddedResources.MWConfigured.exe.config
            string fullConfigResourceName = null;
            foreach (string resourceName in asm.GetManifestResourceNames())
            {
                string matchName = asm.GetName().Name + @".exe.config";
                if (Regex.IsMatch(resourceName, matchName))
                {
                    fullConfigResourceName = resourceName;
                }
            }

            if (fullConfigResourceName == null)
            {
                throw new Exception("Unable to locate a manifest resource for " + asm.FullName + @"'s application config file.  Ensure that the config file was embedded during compile time.");
            }
            return fullConfigResourceName;
        }
    }

    /// <summary>
    /// Handles the calling assembly's .InstallState file and its .InstallState.bak copy in the
    /// assembly folder.
    /// </summary>
    public class InstallStateFile : Installer
    {
        System.Reflection.Assembly asm;
        System.IO.FileInfo InstallStateFileInfo;
        System.IO.FileInfo InstallStateFileBackupInfo;
        string sAsmFolder;
        bool m_InstallStateFileExists;
        bool m_InstallStateFileBackupExists;

        public InstallStateFile()
        {
            InstallStateFileInfo = null;
            InstallStateFileBackupInfo = null;

            asm = System.Reflection.Assembly.GetCallingAssembly();
            sAsmFolder = System.IO.Path.GetDirectoryName(asm.Location) + "\\";
            InstallStateFileInfo = new FileInfo(sAsmFolder + asm.GetName().Name + ".InstallState");
            InstallStateFileBackupInfo = new FileInfo(sAsmFolder + asm.GetName().Name + ".InstallState.bak");
            // Both flags are set only here and stay false when a file is absent; Backup and
            // DeleteBackupFile do not change them.
            if (InstallStateFileInfo.Exists)
            {
                m_InstallStateFileExists = true;
            }
            if (InstallStateFileBackupInfo.Exists)
            {
                m_InstallStateFileBackupExists = true;
            }

        }
        public bool Backup()
        {
            bool success = true;
            try
            {
                // No overwrite: if a .bak file already exists or the state file is missing, CopyTo
                // throws and Backup returns false.
                InstallStateFileInfo.CopyTo(sAsmFolder + asm.GetName().Name + ".InstallState.bak");
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }
        public bool Restore()
        {
            bool success = true;
            try
            {
                InstallStateFileBackupInfo.Refresh();
                if (InstallStateFileBackupInfo.Exists)
                {
                    // Overwrites the current state file. Returns true with no copy when no backup
                    // exists.
                    InstallStateFileBackupInfo.CopyTo(sAsmFolder + asm.GetName().Name + ".InstallState", true);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Returns true when no backup exists; Refresh lets the check see a backup created after
        /// construction.
        /// </summary>
        public bool DeleteBackupFile()
        {
            bool success = true;
            try
            {
                InstallStateFileBackupInfo.Refresh();
                if (InstallStateFileBackupInfo.Exists)
                {
                    InstallStateFileBackupInfo.Delete();
                }
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        public bool Exists
        {
            get { return m_InstallStateFileExists; }
        }

        public bool BackupExists
        {
            get { return m_InstallStateFileBackupExists; }
        }        
    }

    /// <summary>
    /// Constant key names only; nothing in this class reads or writes them.
    /// </summary>
    public class MWInstallLauncherHelper
    {
        public const string MWInstallLauncher_OnStart_Exe_Dir_Key = "MWInstallLauncher_OnStart_Exe_Dir";
        public const string MWInstallLauncher_OnStart_Exe_FileName_Key = "MWInstallLauncher_OnStart_Exe_FileName";
        public const string MWInstallLauncher_OnStart_Exe_Argument_Key = "MWInstallLauncher_OnStart_Exe_Argument";
        public const string MWInstallLauncher_Install_UserName_Key = "MWInstallLauncher_Install_UserName";
        public const string MWInstallLauncher_RebootPending_Key = "MWInstallLauncher_RebootPending";
    }


    public class Installer
    {
        string strAssemblyName;

        /// <summary>
        /// Always returns true. GetCallingAssembly gives the assembly of the method calling
        /// WriteLogEntry, whose name prefixes the entry, written with event ID 669 to the
        /// Application log.
        /// </summary>
        public virtual bool WriteLogEntry(string strMsg, EventLogEntryType type)
        {
            try
            {
                strAssemblyName = Assembly.GetCallingAssembly().GetName().Name.ToString();
            }
            catch
            {
                strAssemblyName = "UnknowLanritorSetupAssembly";
            }

            // Creating an event source needs administrator rights; failures here and in the
            // write are swallowed.
            try
            {
                if (!EventLog.SourceExists("LanritorSetup"))
                {
                    EventLog.CreateEventSource("LanritorSetup", "Application");
                }

                LanritorSetupEventLog = new System.Diagnostics.EventLog();
                LanritorSetupEventLog.Source = "LanritorSetup";
                LanritorSetupEventLog.Log = "Application";
                LanritorSetupEventLog.WriteEntry(strAssemblyName + " : " + strMsg, type, 669);
            }
            catch
            { }
            finally
            {
                if (LanritorSetupEventLog != null)
                {
                    LanritorSetupEventLog.Dispose();
                    LanritorSetupEventLog = null;
                }
            }

            // Runs whether or not the event log write succeeded, so the message always reaches
            // SetupLog.
            WriteToSetupLog(strMsg, type);
            return true;
        }

        /// <summary>
        /// Maps Error to SetupLog.Fatal and Warning to Warn; every other type, including the audit
        /// types, goes to Info.
        /// </summary>
        public static void WriteToSetupLog(string strMsg, EventLogEntryType type)
        {
            if (type == EventLogEntryType.Information)
            {
                SetupLog.Info(strMsg);
            }
            else if (type == EventLogEntryType.Warning)
            {
                SetupLog.Warn(strMsg);
            }
            else if (type == EventLogEntryType.Error)
            {
                SetupLog.Fatal(strMsg);
            }
            else //Assume Information
            {
                SetupLog.Info(strMsg);
            }
        }

        /// <summary>
        /// Created and disposed within each WriteLogEntry call, and null between calls.
        /// </summary>
        EventLog LanritorSetupEventLog;
    }
}
