/*
 * Installs Windows Management Framework 2.0 with the tool that suits the running OS, reusing
 * ComponentWSMan's providers and helpers through inheritance. Download fetches a package from a
 * URL setting chosen by OS and bitness, except above 6.1, where Install enables the PowerShell 2
 * feature with DISM and needs no package. Install runs the chosen command hidden, waits up to 30
 * minutes and turns the exit code into this instance's own reboot flag, which the overridden
 * RequireReboot returns.
 */
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.XPath;

using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.Component;
using HelpUtils = Midalin.MW.Install.Business.RequiredComponentsCommon;
using OSVersionHelper = Midalin.MW.Install.Business.RequiredComponentsCommon;
using LANRITOR.Setup;

namespace MDPrep.Component
{
    /// <summary>
    /// Declares its own requireReboot, productName and LastError because the base class keeps those
    /// private; the overrides here read these copies, while the inherited Configure still logs with
    /// the base product name.
    /// </summary>
    public class ComponentWSMan2 : ComponentWSMan
    {
        bool requireReboot;

        string downloadUrlKey;

        private string _packagefilePath;

        string productName = "Windows Management Framework 2.0";

        /// <summary>
        /// Runs the base parameterless constructor, so it builds its own providers and UpgradeWSMan
        /// starts true.
        /// </summary>
        public ComponentWSMan2()
        {
        }

        /// <summary>
        /// Picks the installer by OS version: DISM above 6.1, wusa with the .msu above 6.0, and the
        /// package executable itself, with a log file in the setup log folder, on Server 2003 or
        /// XP.
        /// </summary>
        public override void Install(Process installProcess)
        {
            string exePath = "";
            string arguments = "";

            SetupLog.Info(string.Format(GetInstallResourceManager().GetString("IDS_Installing"), productName));

            if (OSVersionHelper.IsOSVersionAbove61())
            {
                exePath = "DISM.exe";
                arguments = "/Quiet /NoRestart /Online /Enable-Feature /FeatureName:MicrosoftWindowsPowerShellV2";
            }
            else if (OSVersionHelper.IsOSVersionAbove6())
            {
                exePath = "wusa.exe";
                arguments = string.Format("\"{0}\" /quiet /norestart", PackageFilePath);
            }
            else if (OSVersionHelper.IsWindows2003() || OSVersionHelper.IsWindowsXP())
            {
                exePath = string.Format("\"{0}\"", PackageFilePath);
                arguments = string.Format("/quiet /norestart /log:\"{0}\"", Path.Combine(SetupLog.GetLanritorSetupLogFileDir(), "WinRM20Setup.log"));
            }

            SetupLog.Info(string.Format(GetInstallResourceManager().GetString("IDS_Installing"), productName));
            SetupLog.Info("exePath = " + exePath);
            SetupLog.Info("arguments = " + arguments);

            installProcess.StartInfo.FileName = exePath;
            installProcess.StartInfo.Arguments = arguments;
            installProcess.StartInfo.UseShellExecute = false;
            installProcess.StartInfo.CreateNoWindow = true;
            installProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            installProcess.Start();

            // 1800000 ms is 30 minutes; on timeout no exit code is read, LastError is set and
            // logged as fatal, and requireReboot stays false.
            if (installProcess.WaitForExit(1800000))
            {
                // 3010 and the two codes below all mark a reboot as needed; any other exit code,
                // failures included, is only logged.
                if (installProcess.ExitCode == 3010)
                {
                    SetupLog.Info("ExitCode = 3010 - Require a reboot for Windows Management Framework 2 installation.");
                    requireReboot = true;
                }
                else if (installProcess.ExitCode == 2359302 || installProcess.ExitCode == 1)
                {
                    SetupLog.Info(string.Format("ExitCode = {0} - The machine might be under a pending reboot.", installProcess.ExitCode));
                    requireReboot = true;
                }
                else
                {
                    SetupLog.Info(string.Format("{0} installation ExitCode = {1} ", productName, installProcess.ExitCode.ToString()));
                }
            }
            else
            {
                LastError = string.Format(GetInstallResourceManager().GetString("IDS_OMAbortedDueToTimeout"), productName);
                SetupLog.Fatal(LastError);
            }
        }

        /// <summary>
        /// Checks only the 2.0 state and, unlike the base version, ignores the reboot flag.
        /// </summary>
        public override bool IsInstallOK()
        {
            return HelpUtils.IsWSMan20OK();
        }

        /// <summary>
        /// Above 6.1 there is nothing to fetch because Install uses DISM; otherwise the package is
        /// downloaded to PackageFilePath.
        /// </summary>
        public override bool Download()
        {
            if (!OSVersionHelper.IsOSVersionAbove61())
            {
                SetupLog.Info(string.Format(GetInstallResourceManager().GetString("IDS_Downloading"), productName));
                return DownloadPackage(PackageFilePath, DownloadUrlKey);
            }
            else
            {
                return true;
            }

        }

        private string LastError { get; set; }

        public override string GetLastError()
        {
            return LastError;
        }

        public override string GetProductName()
        {
            return productName;
        }

        public override string GetDestinationFolder()
        {
            return null;
        }

        public override bool RequireReboot()
        {
            return requireReboot;
        }

        /// <summary>
        /// Cached after the first non-empty lookup; an empty setting value causes a new lookup on
        /// the next read. XP is tested before bitness, and every branch replaces the DownloadUrlX64
        /// default. Example: a 64-bit OS above 6.0 selects DownloadUrlX64Vista.
        /// </summary>
        public string DownloadUrlKey
        {
            get
            {
                if (string.IsNullOrEmpty(downloadUrlKey))
                {
                    EInstallSupportSettingName settingName = EInstallSupportSettingName.DownloadUrlX64;

                    if (OSVersionHelper.IsWindowsXP())
                        settingName = EInstallSupportSettingName.DownloadUrlX86WinXP;
                    else if (Is64BitOperatingSystem())
                    {
                        if (OSVersionHelper.IsOSVersionAbove6())
                            settingName = EInstallSupportSettingName.DownloadUrlX64Vista;
                        else
                            settingName = EInstallSupportSettingName.DownloadUrlX64Win2003;
                    }
                    else
                    {
                        if (OSVersionHelper.IsOSVersionAbove6())
                            settingName = EInstallSupportSettingName.DownloadUrlX86Vista;
                        else
                            settingName = EInstallSupportSettingName.DownloadUrlX86Win2003;
                    }

                    downloadUrlKey = SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup,
                        EInstallSupportProductName.WSMan, settingName);
                }

                return downloadUrlKey;
            }
        }

        /// <summary>
        /// Built once from PackageRoot and cached, while CreatePath runs on every read. XP puts the
        /// package directly under PackageRoot; other systems use an x64 or x86 subfolder. Example:
        /// 32-bit Server 2003 gives PackageRoot\x86\WindowsServer2003-KB968930-x86-ENG.exe.
        /// </summary>
        protected string PackageFilePath
        {
            get
            {
                if (string.IsNullOrEmpty(_packagefilePath))
                {
                    _packagefilePath = PackageRoot;

                    if (OSVersionHelper.IsWindowsXP())
                    {
                        _packagefilePath = Path.Combine(_packagefilePath, "WindowsXP-KB968930-x86-ENG.exe");
                    }
                    else
                    {
                        if (Is64BitOperatingSystem())
                        {
                            _packagefilePath = Path.Combine(_packagefilePath, "x64");

                            if (OSVersionHelper.IsOSVersionAbove6())
                            {
                                _packagefilePath = Path.Combine(_packagefilePath, "Windows6.0-KB968930-x64.msu");
                            }
                            else
                            {
                                _packagefilePath = Path.Combine(_packagefilePath, "WindowsServer2003-KB968930-x64-ENG.exe");
                            }
                        }
                        else
                        {
                            _packagefilePath = Path.Combine(_packagefilePath, "x86");

                            if (OSVersionHelper.IsOSVersionAbove6())
                            {
                                _packagefilePath = Path.Combine(_packagefilePath, "Windows6.0-KB968930-x86.msu");
                            }
                            else
                            {
                                _packagefilePath = Path.Combine(_packagefilePath, "WindowsServer2003-KB968930-x86-ENG.exe");
                            }
                        }
                    }
                }

                CreatePath(_packagefilePath);

                return _packagefilePath;
            }
        }
    }
}
