using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using LANRITOR.Common;
using LANRITOR.Setup;
using Microsoft.Win32;

namespace Midalin.MW.Install.Business
{
    /// <summary>
    /// Setup helpers shared by the install manager, the pre-upgrade steps and the service
    /// installers: registry values under the product keys, install and backup folders, Windows
    /// services (through ServiceController and sc.exe) and hidden child processes.
    /// </summary>
    public static class SetupHelper
    {
        private const string OMKey = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager";
        private const string OMInstallKey = OMKey + @"\Install";
        private const string SCInstallKey = @"SOFTWARE\Level Platforms\Managed Workplace\Service Center\Install";

        #region Registry
        public static string ReadRegistryValue(string strRootKey, string strName)
        {
            return Utils.ReadRegistryValue(strRootKey, strName);
        }

        public static void WriteRegistryValue(string strRootKey, string strName, string strValue)
        {
            Utils.WriteRegistryValue(strRootKey, strName, strValue);
        }

        /// <summary>
        /// Records the file version of the running setup as the installed Onsite Manager version.
        /// </summary>
        public static void SaveOMProductVersionToRegistry()
        {
            WriteRegistryValue(OMInstallKey, "MWProductVersion", VersioningControl.GetCurrentRunningAssemblyFileVersion().ToString());
        }
        #endregion

        #region Folders and files
        /// <summary>
        /// The folder of the running program (the setup's working folder).
        /// </summary>
        public static string GetCurrentDir()
        {
            Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return Path.GetDirectoryName(entry.Location);
        }

        public static string CurrentFileVersion
        {
            get { return VersioningControl.GetCurrentFileVersion(); }
        }

        /// <summary>
        /// The install folder recorded for the product ("OM" or "SC").
        /// </summary>
        public static string GetInsallationPath(string productInitial)
        {
            string key = string.Equals(productInitial, "SC", StringComparison.OrdinalIgnoreCase) ? SCInstallKey : OMInstallKey;
            return ReadRegistryValue(key, "Path");
        }

        /// <summary>
        /// The backup folder of an upgrade: the install folder with the old version and "_backup"
        /// appended, as PrepareBase names it.
        /// </summary>
        public static string GetBackupDir(string productInitial, string productVersionBeforeUpgrade)
        {
            return GetInsallationPath(productInitial).TrimEnd('\\', '/') + new Version(productVersionBeforeUpgrade).ToString() + "_backup";
        }

        public static string GetMacDMBackupDir(string oldVersion)
        {
            return Utils.GetOMInstallPath().TrimEnd('/', '\\') + new Version(oldVersion).ToString() + "_backup";
        }

        public static Stream GetSQLStreamFromFile(string strFilePath)
        {
            return new MemoryStream(File.ReadAllBytes(strFilePath));
        }

        /// <summary>
        /// Copies every file and subfolder of strFrom into strTo, overwriting. With bIgnoreError a
        /// file that cannot be copied is logged and skipped; otherwise the first failure stops the
        /// copy and is returned in strError.
        /// </summary>
        public static bool CopyFolder(string strFrom, string strTo, bool bIgnoreError, out string strError)
        {
            strError = "";
            try
            {
                Directory.CreateDirectory(strTo);
                foreach (string file in Directory.GetFiles(strFrom))
                {
                    try
                    {
                        File.Copy(file, Path.Combine(strTo, Path.GetFileName(file)), true);
                    }
                    catch (Exception ex)
                    {
                        if (!bIgnoreError) throw;
                        SetupLog.Warn("CopyFolder() skipped " + file + ": " + ex.Message);
                    }
                }
                foreach (string dir in Directory.GetDirectories(strFrom))
                {
                    string err;
                    if (!CopyFolder(dir, Path.Combine(strTo, Path.GetFileName(dir)), bIgnoreError, out err))
                    {
                        strError = err;
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                strError = ex.Message;
                SetupLog.Fatal("CopyFolder() from " + strFrom + " to " + strTo + " failed: " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Deletes the folder's content and keeps the folder; a missing folder is created.
        /// </summary>
        public static void CleanFolder(string strFolder)
        {
            if (Directory.Exists(strFolder))
            {
                Directory.Delete(strFolder, true);
            }
            Directory.CreateDirectory(strFolder);
        }

        /// <summary>
        /// True when the drive of the folder has at least nGB gigabytes free.
        /// </summary>
        public static bool IsDiskSpaceOKForOMUpgrade(string strFolder, int nGB)
        {
            try
            {
                string root = Path.GetPathRoot(string.IsNullOrEmpty(strFolder) ? GetCurrentDir() : Path.GetFullPath(strFolder));
                long free = new DriveInfo(root).AvailableFreeSpace;
                SetupLog.Info(string.Format("Free disk space on {0}: {1} bytes, {2} GB required.", root, free, nGB));
                return free >= (long)nGB * 1024 * 1024 * 1024;
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("IsDiskSpaceOKForOMUpgrade() exception: " + ex.ToString());
                return false;
            }
        }
        #endregion

        #region Installed products
        /// <summary>
        /// The registry records a Device Manager (OML) install.
        /// </summary>
        public static bool IsOMLInstalled()
        {
            bool isOML;
            return bool.TryParse(ReadRegistryValue(OMInstallKey, "IsOML"), out isOML) && isOML;
        }

        /// <summary>
        /// An Onsite Manager (not a Device Manager) is installed: its service exists.
        /// </summary>
        public static bool IsOMInstalled()
        {
            return DoesWindowServiceExist("MWExpertSystem") && !IsOMLInstalled();
        }

        /// <summary>
        /// The installed product version is the version of this setup.
        /// </summary>
        public static bool IsThisOMInstalled()
        {
            Version installed = Utils.GetInstalledOMProductVersion();
            return installed != null && installed.Equals(VersioningControl.GetCurrentRunningAssemblyFileVersion());
        }

        /// <summary>
        /// The installed product version is newer than this setup.
        /// </summary>
        public static bool IsNewerOMInstalled()
        {
            Version installed = Utils.GetInstalledOMProductVersion();
            return installed != null && installed > VersioningControl.GetCurrentRunningAssemblyFileVersion();
        }

        /// <summary>
        /// The IIS major version, 0 when IIS is not installed.
        /// </summary>
        public static int GetIISVersion()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp"))
            {
                return key == null ? 0 : Convert.ToInt32(key.GetValue("MajorVersion", 0));
            }
        }
        #endregion

        #region Windows services
        private static ServiceController FindService(string strServiceName)
        {
            try
            {
                return ServiceController.GetServices().FirstOrDefault(s => string.Equals(s.ServiceName, strServiceName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception ex)
            {
                SetupLog.Warn("Unable to list the Windows services: " + ex.Message);
                return null;
            }
        }

        public static bool DoesWindowServiceExist(string strServiceName)
        {
            return FindService(strServiceName) != null;
        }

        public static bool IsWindowServiceRunning(string strServiceName)
        {
            ServiceController sc = FindService(strServiceName);
            return sc != null && sc.Status == ServiceControllerStatus.Running;
        }

        public static bool IsServiceStarted(string strServiceName)
        {
            return IsWindowServiceRunning(strServiceName);
        }

        public static bool IsServiceDisabled(string strServiceName)
        {
            return string.Equals(ReadRegistryValue(@"SYSTEM\CurrentControlSet\Services\" + strServiceName, "Start"), "4");
        }

        /// <summary>
        /// Starts the service and waits up to two minutes for it to run.
        /// </summary>
        public static bool StartService(string strServiceName, out string strError)
        {
            strError = "";
            try
            {
                ServiceController sc = FindService(strServiceName);
                if (sc == null)
                {
                    strError = "Service " + strServiceName + " does not exist.";
                    return false;
                }
                if (sc.Status != ServiceControllerStatus.Running)
                {
                    sc.Start();
                    sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(2));
                }
                SetupLog.Info("Started service " + strServiceName);
                return true;
            }
            catch (Exception ex)
            {
                strError = ex.Message;
                SetupLog.Fatal("StartService(" + strServiceName + ") failed: " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Stops the service and waits up to two minutes for it to stop. A missing service counts
        /// as stopped.
        /// </summary>
        public static bool StopService(string strServiceName, out string strError)
        {
            strError = "";
            try
            {
                ServiceController sc = FindService(strServiceName);
                if (sc != null && sc.Status != ServiceControllerStatus.Stopped)
                {
                    sc.Stop();
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(2));
                }
                SetupLog.Info("Stopped service " + strServiceName);
                return true;
            }
            catch (Exception ex)
            {
                strError = ex.Message;
                SetupLog.Fatal("StopService(" + strServiceName + ") failed: " + ex.ToString());
                return false;
            }
        }

        public static void StopServiceUsingSC(string strServiceName)
        {
            StartHiddenPocess("sc.exe", "stop " + strServiceName, "");
        }

        public static void SetServiceStartTypeToMaual(string strServiceName)
        {
            StartHiddenPocess("sc.exe", "config " + strServiceName + " start= demand", "");
        }

        /// <summary>
        /// Restart the service after each of the first three failures, one minute apart.
        /// </summary>
        public static void SetServiceFailureActionsUsingSC(string strServiceName)
        {
            StartHiddenPocess("sc.exe", "failure " + strServiceName + " reset= 86400 actions= restart/60000/restart/60000/restart/60000", "");
        }

        public static void RemoveServiceFailureActionsUsingSC(string strServiceName)
        {
            StartHiddenPocess("sc.exe", "failure " + strServiceName + " reset= 0 actions= \"\"", "");
        }

        public static void InstallMWExpertSystemService()
        {
            InstallService("MWExpertSystem.exe");
        }

        public static void InstallOMNetworkService()
        {
            InstallService("OMNetworkService.exe");
        }

        /// <summary>
        /// Runs the installers of a service program in the Onsite Manager bin folder.
        /// </summary>
        private static void InstallService(string strExeName)
        {
            string exe = Path.Combine(Path.Combine(Utils.GetOMInstallPath(), "bin"), strExeName);
            try
            {
                ManagedInstallerClass.InstallHelper(new[] { exe });
                SetupLog.Info("Installed service " + exe);
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("Unable to install service " + exe + ": " + ex.ToString());
            }
        }

        /// <summary>
        /// macOS Device Manager: load the MWExpertSystem daemon through launchctl.
        /// </summary>
        public static void LoadMWExpertSystem()
        {
            LaunchProcess("launchctl", "load -w /Library/LaunchDaemons/MWExpertSystem.plist", "", true, false);
        }

        public static void UnloadMWExpertSystem()
        {
            LaunchProcess("launchctl", "unload /Library/LaunchDaemons/MWExpertSystem.plist", "", true, false);
        }
        #endregion

        #region Processes
        /// <summary>
        /// Runs a program without a window, waits for it and gives its exit code; -1 when it
        /// cannot be started.
        /// </summary>
        public static int StartHiddenPocess(string strExePath, string strArguments, string strWorkingDir)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(strExePath, strArguments);
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.WindowStyle = ProcessWindowStyle.Hidden;
                if (!string.IsNullOrEmpty(strWorkingDir))
                {
                    psi.WorkingDirectory = strWorkingDir;
                }
                SetupLog.Info("Launching " + strExePath);
                using (Process process = Process.Start(psi))
                {
                    process.WaitForExit();
                    SetupLog.Info(strExePath + " exit code: " + process.ExitCode);
                    return process.ExitCode;
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("Unable to launch " + strExePath + ": " + ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Runs a program without a window and copies its standard output and error to the setup
        /// log. The command line is logged only with bLogArguments (sqlcmd's variables stay out).
        /// Success is a zero exit code, or any exit with bIgnoreError.
        /// </summary>
        public static bool StartHiddenProcessWithStandardOutputToSetupLog(string strExePath, string strArguments, string strWorkingDir, bool bIgnoreError, bool bLogArguments)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(strExePath, strArguments);
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                if (!string.IsNullOrEmpty(strWorkingDir))
                {
                    psi.WorkingDirectory = strWorkingDir;
                }
                SetupLog.Info("Launching " + strExePath + (bLogArguments ? " " + strArguments : ""));
                using (Process process = Process.Start(psi))
                {
                    process.ErrorDataReceived += (s, e) => { if (e.Data != null) SetupLog.Warn(e.Data); };
                    process.BeginErrorReadLine();
                    string line;
                    while ((line = process.StandardOutput.ReadLine()) != null)
                    {
                        SetupLog.Info(line);
                    }
                    process.WaitForExit();
                    SetupLog.Info(strExePath + " exit code: " + process.ExitCode);
                    return process.ExitCode == 0 || bIgnoreError;
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("Unable to launch " + strExePath + ": " + ex.ToString());
                return bIgnoreError;
            }
        }

        /// <summary>
        /// Starts a program, optionally waiting for it; success is a zero exit code (or a started
        /// process when not waiting).
        /// </summary>
        public static bool LaunchProcess(string strExePath, string strArguments, string strWorkingDir, bool bWaitForExit, bool bShowWindow)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(strExePath, strArguments);
                psi.UseShellExecute = false;
                psi.CreateNoWindow = !bShowWindow;
                if (!string.IsNullOrEmpty(strWorkingDir))
                {
                    psi.WorkingDirectory = strWorkingDir;
                }
                using (Process process = Process.Start(psi))
                {
                    if (!bWaitForExit)
                    {
                        return true;
                    }
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("Unable to launch " + strExePath + ": " + ex.ToString());
                return false;
            }
        }
        #endregion
    }
}
