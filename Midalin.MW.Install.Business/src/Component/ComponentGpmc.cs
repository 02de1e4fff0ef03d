/*
 * Installs the Group Policy Management Console as one installer component, choosing the method by
 * operating system. Download fetches a .msu package specific to the OS version and bitness, on
 * workstations only. Install builds a command line for that package and runs it through
 * LaunchInstallProcess, which waits for the process and records ExitCode, the reboot flag and
 * LastError. On workstations, a successful first run is followed by a DISM run on the same Process
 * object that enables the RSAT group policy features. PackageFilePath and DownloadUrlKey are
 * chosen and cached from the same Windows 7/8/8.1/10 and 32/64-bit checks, so Download and Install
 * work on one matching package.
 */
using Midalin.MW.Install.Business.ASMMetadataServer;
using LANRITOR.Common;
using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Resources;
using System.Text;

namespace Midalin.MW.Install.Business.Component
{
    public class ComponentGpmc : MWComponent
    {
        /// <summary>
        /// Set to true only when a launched process exits with 3010, and never cleared, so one
        /// reboot-requiring step keeps RequireReboot true through later steps.
        /// </summary>
        private bool requireReboot;
        /// <summary>
        /// Cache for DownloadUrlKey; it stays empty, and the lookup reruns on each read, while the
        /// configured value is empty.
        /// </summary>
        private string downloadUrlKey;
        private ResourceManager _resourcemanager;
        /// <summary>
        /// Cache for PackageFilePath, filled on first read from PackageRoot plus a file name chosen
        /// by OS version and bitness.
        /// </summary>
        private string _packagefilePath;
        private string productName = "Group Policy Management Console";

        public ComponentGpmc()
            : base(CreatePreferenceProvider(), CreateSupportProvider())
        {
        }

        public ComponentGpmc(InstallPreferenceXmlProvider preferenceProvider, InstallSupportXmlProvider installSupportProvider)
            : base(preferenceProvider, installSupportProvider)
        {
        }

        /// <summary>
        /// Exit code of the last process that LaunchInstallProcess saw finish within its wait; a
        /// timeout leaves the previous value in place.
        /// </summary>
        public int ExitCode { get; set; }

        /// <summary>
        /// Runs the OS-specific GPMC install, then on workstations a second DISM step that enables
        /// RSAT features. The second step runs only if the first process finished within the wait
        /// and returned exactly 0, so an exit code of 3010 (reboot needed) also skips it. Both runs
        /// share installProcess, so a working directory set for a cab install stays in effect for
        /// the DISM run.
        /// </summary>
        public override void Install(Process installProcess)
        {
            string exePath;
            string arguments;
            string osEditionName;

            // Must run before the launch: for most workstations it extracts the .msu and sets
            // installProcess.StartInfo.WorkingDirectory, and the command it returns depends on
            // that extraction.
            GetCommandlineArguments(installProcess, out exePath, out arguments);
            LaunchInstallProcess(installProcess, exePath, arguments);

            // After a timed-out wait HasExited is normally false, which keeps the feature step
            // from running.
            if (installProcess.HasExited && installProcess.ExitCode == 0 && OSVersionHelper.IsWorkStation(out osEditionName))
            {
                // Windows 10 uses the RSATClient feature names; every other workstation version
                // uses the RemoteServerAdministrationTools names.
                if (RequiredComponentsCommon.IsWindows10())
                {
                    exePath = "DISM.exe";
                    arguments = "/Quiet /NoRestart /online /Enable-Feature /FeatureName:RSATClient /FeatureName:RSATClient-Features /FeatureName:RSATClient-Features-GP";
                }
                else
                {
                    exePath = "DISM.exe";
                    arguments = "/Quiet /NoRestart /online /Enable-Feature /FeatureName:RemoteServerAdministrationTools /FeatureName:RemoteServerAdministrationTools-Features /FeatureName:RemoteServerAdministrationTools-Features-GP";
                }

                // This second run overwrites ExitCode, and on failure LastError, left by the first
                // run.
                LaunchInstallProcess(installProcess, exePath, arguments);
            }
        }

        /// <summary>
        /// Success is judged by a separate detection check, not by ExitCode or LastError.
        /// </summary>
        public override bool IsInstallOK()
        {
             return DetectGpmcInstallationStatus.IsGpmcOK();
        }

		public override bool Configure()
		{
            // No configuration for GPMC
            return true;
		}

        /// <summary>
        /// Only workstations download a package. Servers install GPMC with servermanagercmd or
        /// DISM, so for them this returns true without fetching anything.
        /// </summary>
        public override bool Download()
        {
            bool downloadOK = true;

            string osEditionName;
            if (OSVersionHelper.IsWorkStation(out osEditionName))
            {
                downloadOK = DownloadPackage(PackageFilePath, DownloadUrlKey);
            }

            return downloadOK;
        }

        public override string GetLastError()
        {
            return LastError;
        }

        /// <summary>
        /// Null until a launch fails or times out; it is set only in LaunchInstallProcess.
        /// </summary>
        private string LastError { get; set; }
    

        public override string GetProductName()
        {
            return productName;
        }

        public override string GetDestinationFolder()
        {
            // Returns null, since this component reports no install folder of its own.
            return null;
        }

        public override string GetRequiredDiskSpace()
        {
            // Disk space, install time and download URLs are all read from the OMGroup/Rsat entry
            // of the support XML.
            return SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, EInstallSupportProductName.Rsat, EInstallSupportSettingName.RequiredDiskSpaceInGB);
        }

        public override int GetRequiredTimeInSeconds()
        {
            // GetSettingValue returns an empty string when the setting is absent, and
            // Convert.ToInt32 rejects that with a FormatException.
            return Convert.ToInt32(SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, 
                                                                   EInstallSupportProductName.Rsat, 
                                                                   EInstallSupportSettingName.InstallationTimeInSeconds));
        }

        public override bool RequireReboot()
        {
            return requireReboot;
        }

        /// <summary>
        /// Picks which support-XML setting holds the download URL, then reads it. The checks run in
        /// the order 7, 8, 8.1, 10, and the first match wins. For example, 64-bit Windows 8.1 picks
        /// DownloadUrlRsatWin81x64 and returns that setting's value. An OS that matches none of the
        /// checks keeps DownloadUrlX64.
        /// </summary>
        public string DownloadUrlKey
        {
            get
            {
                // Only a non-empty result is cached. An absent setting yields an empty string, so
                // the lookup repeats on every read.
                if (string.IsNullOrEmpty(downloadUrlKey))
                {
                    EInstallSupportSettingName downloadUrlKeyName = EInstallSupportSettingName.DownloadUrlX64;
                    // GPMC
                    if (RequiredComponentsCommon.IsWindows7()) 
                    {
                        if (MWComponent.Is64BitOperatingSystem())
                        {
                            downloadUrlKeyName = EInstallSupportSettingName.DownloadUrlRsatWin7x64;
                        }
                        else
                        {
                            downloadUrlKeyName = EInstallSupportSettingName.DownloadUrlRsatWin7x86;
                        }
                    }
                    else if (RequiredComponentsCommon.IsWindows8())
                    {
                        if (MWComponent.Is64BitOperatingSystem())
                        {
                            downloadUrlKeyName = EInstallSupportSettingName.DownloadUrlRsatWin8x64;
                        }
                        else
                        {
                            downloadUrlKeyName = EInstallSupportSettingName.DownloadUrlRsatWin8x86;
                        }
                    }
                    else if (RequiredComponentsCommon.IsWindows81())
                    {
                        if (MWComponent.Is64BitOperatingSystem())
                        {
                            downloadUrlKeyName = EInstallSupportSettingName.DownloadUrlRsatWin81x64;
                        }
                        else
                        {
                            downloadUrlKeyName = EInstallSupportSettingName.DownloadUrlRsatWin81x86;
                        }
                    }
                    else if (RequiredComponentsCommon.IsWindows10())
                    {
                        if (MWComponent.Is64BitOperatingSystem())
                        {
                            downloadUrlKeyName = EInstallSupportSettingName.DownloadUrlRsatWin10x64;
                        }
                        else
                        {
                            downloadUrlKeyName = EInstallSupportSettingName.DownloadUrlRsatWin10x86;
                        }
                    }

                    // GPMC
                    downloadUrlKey = SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, 
                                                                     EInstallSupportProductName.Rsat,
                                                                     downloadUrlKeyName);
                }

                return downloadUrlKey;
            }
        }

        /// <summary>
        /// Created once and then reused; the culture override and the culture log line run only on
        /// that first call.
        /// </summary>
        public override ResourceManager GetInstallResourceManager()
        {
            if (_resourcemanager == null)
            {
                LocalizationOverwriteSystemCulture.OverwriteSystemCulture();
                SetupLog.Info("Midalin.MW.Install.Business = " + System.Threading.Thread.CurrentThread.CurrentCulture.EnglishName);

                _resourcemanager = new ResourceManager("Midalin.MW.Install.Business.Resource", Assembly.GetExecutingAssembly());
            }

            return _resourcemanager;
        }

        /// <summary>
        /// Combines PackageRoot with the .msu name for this OS version and bitness. For example,
        /// 64-bit Windows 7 gives PackageRoot\Windows6.1-KB958830-x64-RefreshPkg.msu. An OS that
        /// matches none of the checks leaves the path equal to PackageRoot itself.
        /// </summary>
        protected string PackageFilePath
        {
            get
            {
                if (string.IsNullOrEmpty(_packagefilePath))
                {
                    _packagefilePath = PackageRoot;

                    // GPMC
                    if (RequiredComponentsCommon.IsWindows7())
                    {
                        if (MWComponent.Is64BitOperatingSystem())
                        {
                            _packagefilePath = Path.Combine(_packagefilePath, "Windows6.1-KB958830-x64-RefreshPkg.msu");
                        }
                        else
                        {
                            _packagefilePath = Path.Combine(_packagefilePath, "Windows6.1-KB958830-x86-RefreshPkg.msu");
                        }
                    }
                    else if (RequiredComponentsCommon.IsWindows8())
                    {
                        if (MWComponent.Is64BitOperatingSystem())
                        {
                            _packagefilePath = Path.Combine(_packagefilePath, "Windows6.2-KB2693643-x64.msu");
                        }
                        else
                        {
                            _packagefilePath = Path.Combine(_packagefilePath, "Windows6.2-KB2693643-x86.msu");
                        }
                    }
                    else if (RequiredComponentsCommon.IsWindows81())
                    {
                        if (MWComponent.Is64BitOperatingSystem())
                        {
                            _packagefilePath = Path.Combine(_packagefilePath, "Windows8.1-KB2693643-x64.msu");
                        }
                        else
                        {
                            _packagefilePath = Path.Combine(_packagefilePath, "Windows8.1-KB2693643-x86.msu");
                        }
                    }
                    else if (RequiredComponentsCommon.IsWindows10())
                    {
                        if (MWComponent.Is64BitOperatingSystem())
                        {
                            _packagefilePath = Path.Combine(_packagefilePath, "WindowsTH-RSAT_WS2016-x64.msu");
                        }
                        else
                        {
                            _packagefilePath = Path.Combine(_packagefilePath, "WindowsTH-RSAT_WS2016-x86.msu");
                        }
                    }
                }

                // Runs on every read, whether or not the path was already cached.
                CreatePath(_packagefilePath);
                return _packagefilePath;
            }
        }

        /// <summary>
        /// Unpacks the .msu into PackageRoot with Expand.exe and returns the expected .cab path, or
        /// null if Expand exits nonzero. The cab name is derived rather than found on disk: the
        /// package file name with .msu replaced by .cab. For example, Windows6.2-KB2693643-x64.msu
        /// becomes PackageRoot\Windows6.2-KB2693643-x64.cab.
        /// </summary>
        private string ExtractMsuToCab()
        {
            SetupLog.Info("PackageFilePath =  " + PackageFilePath);
            SetupLog.Info("PackageRoot =  " + PackageRoot);
            string exeFile = "Expand.exe";
            // F:* tells Expand to extract every file; both paths are quoted so that spaces in them
            // survive.
            string arguments = "F:* \"" + PackageFilePath + "\" \"" + PackageRoot + "\"";
            FileInfo objFileInfo = new FileInfo(PackageFilePath);
            string name = objFileInfo.Name.Replace(".msu", ".cab");
            name = Path.Combine(PackageRoot, name);

            int exitcode = SetupHelper.StartHiddenPocess(exeFile, arguments, "");
            SetupLog.Info("ExtractMsuToCab() - Launched " + exeFile + " " + arguments);

            if (exitcode == 0)
            {
                return name;
            }

            // Failed to extract
            SetupLog.Info("Could not extract msu package to cab package. ExitCode = " + exitcode.ToString());
            return null; 
        }

        /// <summary>
        /// Chooses the install command by OS. Windows 10 workstations run wusa.exe on the .msu.
        /// Other workstations extract it to a .cab and add it with DISM, falling back to wusa.exe
        /// if extraction fails. Windows Server 2008 uses servermanagercmd, and any other server
        /// enables the group policy server feature with DISM.
        /// </summary>
        private void GetCommandlineArguments(Process installProcess, out string exePath, out string arguments)
        {
            exePath = "";
            arguments = "";

            string osEditionName;
            if (OSVersionHelper.IsWorkStation(out osEditionName))
            {
                if (RequiredComponentsCommon.IsWindows10())
                {
                    exePath = "wusa.exe";
                    arguments = string.Format("\"{0}\" /quiet /norestart ", PackageFilePath);
                }
                else
                {
                    string cabPackageName = ExtractMsuToCab();
                    if (!string.IsNullOrEmpty(cabPackageName))
                    {
                        // Points the process at PackageRoot, where Expand wrote the files; this
                        // setting persists on installProcess for later launches.
                        installProcess.StartInfo.WorkingDirectory = PackageRoot;
                        exePath = "DISM.exe";
                        arguments = "/Quiet /NoRestart /Online /Add-Package /PackagePath:\"" + cabPackageName + "\"";
                    }
                    else
                    {
                        exePath = "wusa.exe";
                        arguments = string.Format("\"{0}\" /quiet /norestart ", PackageFilePath);
                    }
                }
            }
            else if (RequiredComponentsCommon.IsWindows2008(out osEditionName))
            {
                // GPMC when server
                exePath = "servermanagercmd.exe";
                arguments = "-install GPMC";
            }
            else
            {
                // GPMC when server
                exePath = "DISM.exe";
                arguments = "/Quiet /NoRestart /Online /Enable-Feature /FeatureName:Microsoft-Windows-GroupPolicy-ServerAdminTools-Update";
            }
        }

        /// <summary>
        /// Starts the configured process hidden and without shell execution, then waits up to 45
        /// minutes (2,700,000 ms) and classifies the result. Exit code 3010 marks a reboot as
        /// required and sets no error. Exit code -2145124330 and any other nonzero code set
        /// LastError plus a manual-install hint. A timeout sets LastError with the same hint and
        /// leaves ExitCode unchanged.
        /// </summary>
        private void LaunchInstallProcess(Process installProcess, string exePath, string arguments)
        {
            installProcess.StartInfo.FileName = exePath;
            installProcess.StartInfo.Arguments = arguments;
            // UseShellExecute must be false for CreateNoWindow to take effect.
            installProcess.StartInfo.UseShellExecute = false;
            installProcess.StartInfo.CreateNoWindow = true;
            installProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            installProcess.Start();
            SetupLog.Info("Launched " + exePath + " " + arguments);

            bool exitOK = installProcess.WaitForExit(Convert.ToInt32(TimeSpan.FromMinutes(45).TotalMilliseconds));
            if (exitOK)
            {
                ExitCode = installProcess.ExitCode;

                if (ExitCode == 3010)
                {
                    SetupLog.Info(string.Format("Require a reboot for {0} installation.", productName));
                    requireReboot = true;
                }
                // LANRITOR Error 2001: Failed to install Group Policy Management Console because other installation is ongoing.
                else if (ExitCode == -2145124330)
                {
                    LastError = string.Format(GetInstallResourceManager().GetString("IDS_AnotherInstallOnGoing"), productName);
                    LastError += Environment.NewLine + GetInstallResourceManager().GetString("IDS_ManualInstallGpmc");
                    SetupLog.Fatal(LastError);
                }
                else
                {
                    SetupLog.Info(string.Format("{0} installation ExitCode = {1} ", productName, installProcess.ExitCode.ToString()));

                    // Exit code 0 is only logged, and any LastError from an earlier run is left as
                    // it was.
                    if (installProcess.ExitCode != 0)
                    {
                        LastError = string.Format(GetInstallResourceManager().GetString("IDS_InstallationExitCode"), productName, installProcess.ExitCode.ToString());
                        LastError += Environment.NewLine + GetInstallResourceManager().GetString("IDS_ManualInstallGpmc");
                        SetupLog.Fatal(LastError);
                    }
                }
            }
            else
            {
                // The timeout message is logged at Info level, unlike the Fatal level used for
                // nonzero exit codes.
                LastError = string.Format(GetInstallResourceManager().GetString("IDS_OMAbortedDueToTimeout"), productName);
                LastError += Environment.NewLine + GetInstallResourceManager().GetString("IDS_ManualInstallGpmc");
                SetupLog.Info(LastError);
            }
        }

        /// <summary>
        /// Asks WMI for Win32_ComputerSystem and returns its PartOfDomain flag. If several
        /// instances come back, the last one wins. Any exception, such as a WMI failure or a
        /// missing value, is logged and the method returns false.
        /// </summary>
        public static bool IsPartOfDomain()
        {
            bool partOfDomain = false;

            try
            {
                SelectQuery query = new SelectQuery("Win32_ComputerSystem");
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
                using (ManagementObjectCollection results = searcher.Get())
                {
                    foreach (ManagementObject mo in results)
                    {
                        using (mo)
                        {
                            partOfDomain = Convert.ToBoolean(mo["PartOfDomain"].ToString());
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                SetupLog.Info("IsPartOfDomain() exception: " + ex.ToString());
            }

            return partOfDomain;
        }
    }
}
