/*
 * Helpers used before and during an install: recursive folder copying, WMI-based Windows service
 * deletion, waiting on msiexec processes, staging 32-bit SqlCE DLLs and setting a silent-upgrade
 * registry flag. An instance holds the OM install and backup directories resolved from the
 * pre-upgrade product version. Its private CopyFolder turns exceptions from the static recursive
 * copy into a false result and a message. The static helpers log failures and report them through
 * a bool, an out flag or a warning instead of throwing, except the public CopyFolder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.ServiceProcess;
using System.Threading;
using Midalin.MW.Install.Business;
using LANRITOR.Common;
using LANRITOR.Common.OM;
using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;
using Microsoft.Win32;

namespace MWInstallManager
{
    public class PreInstall
    {
        /// <summary>
        /// Both paths start empty and are set only by the public constructor. The private
        /// parameterless constructor keeps instances from being created without a version.
        /// </summary>
        private string installDir = "";
        private string backupDir = "";

        private PreInstall()
        {
        }

        public PreInstall(string productVersionBeforeUpgrade)
        {
            installDir = SetupHelper.GetInsallationPath("OM");
            // The backup directory depends on the version passed in, so each upgrade source
            // version gets its own backup location.
            backupDir = SetupHelper.GetBackupDir("OM", productVersionBeforeUpgrade);
        }

        /// <summary>
        /// Wraps the recursive static CopyFolder. Any exception, including one rethrown when
        /// bIgnoreError is false, becomes a false return with strError holding the exception text.
        /// </summary>
        private bool CopyFolder(string strFrom, string strTo, bool bIgnoreError, out string strError)
        {
            bool isSuccessful = true;
            strError = "";
            try
            {
                DirectoryInfo sourceDirInfo = new DirectoryInfo(strFrom);
                DirectoryInfo destDirInfo = new DirectoryInfo(strTo);
                CopyFolder(sourceDirInfo, destDirInfo, bIgnoreError);
            }
            catch (Exception ex)
            {
                isSuccessful = false;
                strError = "CopyFolder() Exception: " + ex.ToString();
            }
            // This log line runs on both the success and the failure path.
            SetupLog.Info("Backed up folder from " + strFrom + Environment.NewLine + "to " + strTo);
            return isSuccessful;
        }

        /// <summary>
        /// Runs a WMI query on the local root\cimv2 namespace for services with this exact name and
        /// calls Delete on each match. All exceptions are logged as warnings and never reach the
        /// caller.
        /// </summary>
        public static void DeleteDisabledWindowsService(string strServiceName)
        {
            try
            {
                ManagementScope msc = new ManagementScope(@"\\.\root\cimv2");
                // A two-minute timeout bounds the WMI operations on this scope.
                msc.Options.Timeout = new TimeSpan(0, 2, 0);
                ObjectQuery query = new ObjectQuery(string.Format("select * from Win32_Service where Name='{0}'", strServiceName));
                using (var searcher = new ManagementObjectSearcher(msc, query))
                {
                    var services = searcher.Get();
                    foreach (ManagementObject service in services)
                    {
                        ManagementBaseObject outputBMO = service.InvokeMethod("Delete", null, null);
                        // The Delete method reports its outcome in the ReturnValue property, which
                        // is converted to an int so it can be tested.
                        int retVal = Convert.ToInt32(outputBMO.Properties["ReturnValue"].Value);

                        // A Delete return value of 16 is handled by killing every process found
                        // under the name "mmc"; the service itself is not deleted again
                        // afterwards.
                        if (retVal == 16)
                        {
                            Process[] processes = Process.GetProcessesByName("mmc");
                            if (processes.Length >= 1)
                            {
                                foreach (Process p in processes)
                                {
                                    p.Kill();
                                    SetupLog.Info("Killed mmc.exe. ");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn("DeleteDisabledWindowsService() Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Returns at once with bIsTimeOut false when no msiexec is running. Otherwise it polls
        /// every 10 seconds, up to 60 times, while more than one msiexec process exists. Example:
        /// three processes that never exit cause 60 sleeps of 10 s, about 10 minutes, and
        /// bIsTimeOut ends true.
        /// </summary>
        public static void WaitForMsiexecFinish(out bool bIsTimeOut)
        {
            bIsTimeOut = false;
            Process[] processes = Process.GetProcessesByName("msiexec");
            if (processes == null || processes.Length < 1)
            {
                return;
            }

            int retryCount = 0;
            // The loop condition is "more than one", so a single running msiexec causes no wait
            // and no timeout.
            while (processes!=null && processes.Length>1
                && retryCount++ < 60) //Wait for maximum 10 minutes
            {
                Thread.Sleep(10000);
                processes = Process.GetProcessesByName("msiexec");
            }

            // The count is re-read after the loop so the timeout flag reflects the state at the
            // moment of return.
            processes = Process.GetProcessesByName("msiexec");
            if (processes != null && processes.Length > 1)
            {
                bIsTimeOut = true;
            }
        }

        /// <summary>
        /// Does nothing and returns true on a 64-bit OS. On a 32-bit OS it copies the SqlCEx86
        /// subfolder into the current directory, overwriting files with the same name. Copy errors
        /// are not ignored, so any failure is logged as fatal and yields false.
        /// </summary>
        public static bool PrepareSqlCeDlls()
        {
            bool bSucceeded = true;
            try
            {
                if (!Environment.Is64BitOperatingSystem)
                {
                    string currentDir = SetupHelper.GetCurrentDir();
                    string sqlCex86Dir = Path.Combine(currentDir, @"SqlCEx86");
                    DirectoryInfo sourceDirInfo = new DirectoryInfo(sqlCex86Dir);
                    DirectoryInfo destDirInfo = new DirectoryInfo(currentDir);
                    CopyFolder(sourceDirInfo, destDirInfo, false);
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("PrepareSqlCeDlls() Exception:" + Environment.NewLine + ex.ToString());
                bSucceeded = false;
            }
            return bSucceeded;
        }

        /// <summary>
        /// Creates the target if needed, then copies every file with overwrite and recurses
        /// depth-first into each subdirectory. With bIgnoreError true, a failed file copy is only
        /// warned about and the copy continues. With false, it is rethrown and stops the whole
        /// copy.
        /// </summary>
        public static void CopyFolder(DirectoryInfo source, DirectoryInfo target, bool bIgnoreError)
        {
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }
            FileInfo[] sourceFiles = source.GetFiles();
            // This pass runs outside the per-file try. A failure to reset attributes therefore
            // throws even when bIgnoreError is true.
            for (int i = 0; i < sourceFiles.Length; i++ )
            {
                string filePath = Path.Combine(source.ToString(), sourceFiles[i].Name);
                File.SetAttributes(filePath, FileAttributes.Normal); //Needed to avoid System.UnauthorizedAccessException: Access to the path
            }

            foreach (FileInfo file in source.GetFiles())
            {
                try
                {
                    file.CopyTo(Path.Combine(target.ToString(), file.Name), true);
                }
                catch (Exception ex)
                {
                    if (!bIgnoreError)
                    {
                        throw ex;
                    }
                    else
                    {
                        SetupLog.Warn("Failed to copy " + file.Name + " to " + target.ToString());
                    }
                }
            }

            foreach (DirectoryInfo subdir in source.GetDirectories())
            {
                // CreateSubdirectory returns the existing directory if it is already there, so
                // copying repeatedly into the same target is allowed.
                DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(subdir.Name);
                DirectoryInfo nextSourceSubDir = new DirectoryInfo(Path.Combine(source.ToString(), subdir.ToString()));
                CopyFolder(nextSourceSubDir, nextTargetSubDir, bIgnoreError);
            }
        }

        /// <summary>
        /// Opens the OM Install key with write access, using the helper's 64-bit path mapping, and
        /// stores a SilentUpgradeOM string value. Returns false with a fatal log when the key is
        /// missing or the write throws.
        /// </summary>
        public static bool WriteSilentUpgradeOMKey()
        {
            bool bSucceeded = false;
            string strPath = "";
            try
            {
                strPath = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";
                using (RegistryKey omKey = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(strPath), true))
                {
                    if (omKey != null)
                    {
                        // The flag is set before SetValue, but a throw from SetValue lands in the
                        // catch, which resets it to false.
                        bSucceeded = true;
                        omKey.SetValue("SilentUpgradeOM", "SilentUpgradeOM");
                    }
                    else
                    {
                        bSucceeded = false;
                        SetupLog.Fatal("Failed to find key " + strPath);
                    }
                }
            }
            catch (Exception ex)
            {
                bSucceeded = false;
                SetupLog.Fatal("WriteSilentUpgradeOMKey() exception: " + ex.ToString());
            }
            return bSucceeded;
        }
    }
}
