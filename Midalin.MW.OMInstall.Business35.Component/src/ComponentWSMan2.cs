/*
 * Installs Windows Management Framework 2.0 as a setup component, choosing the installer and its
 * package by Windows version and bitness. Download fetches a package only below Windows 7, using
 * the cached PackageFilePath and DownloadUrlKey, which both branch on XP first, then 64-bit, then
 * version 6 or above, so the key and the file correspond. Install then runs DISM, wusa or the
 * package itself as a hidden process and waits up to 30 minutes. It turns the exit code into the
 * requireReboot flag, or a timeout into a message in LastError. The remaining overrides report
 * settings read from SupportProvider and the state Install leaves behind.
 */
using System;
using System.Text;
using System.Diagnostics;
using LANRITOR.Setup;
using System.IO;
using LANRITOR.Common;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.Component;

namespace Midalin.MW.OMInstall.Business35.Component
{
    public class ComponentWSMan2 : ComponentWSMan
    {
        /// <summary>
        /// Set to true only by Install when the exit code signals a reboot; RequireReboot reports
        /// it, so it is meaningful only after Install has finished.
        /// </summary>
        private bool requireReboot = false;
        /// <summary>
        /// Cache for DownloadUrlKey; a null or empty setting leaves it empty, so the lookup repeats
        /// on the next read.
        /// </summary>
        private string downloadUrlKey;
        /// <summary>
        /// Cache for PackageFilePath, filled on first read from PackageRoot.
        /// </summary>
        private string _packagefilePath;
        /// <summary>
        /// Used in log and resource-string messages and returned by GetProductName.
        /// </summary>
        private string productName = "Windows Management Framework 2.0";

        public ComponentWSMan2()
        {
        }

        /// <summary>
        /// Builds the command line for the detected OS, runs it with the given Process and blocks
        /// until it exits or the timeout passes; on Windows 7 and above no package file is used,
        /// matching Download, which skips the fetch there.
        /// </summary>
        public override void Install(Process installProcess)
        {
            string exePath = "";
            string arguments = "";
            SetupLog.Info(string.Format(GetInstallResourceManager().GetString("IDS_Installing"), productName));

            //Windows 7 or above
            if (RequiredComponentsCommon.IsOSVersionAbove61())
            {
                // DISM enables the PowerShell 2.0 feature that ships with the OS, so no downloaded
                // package is needed.
                exePath = "DISM.exe";
                arguments = "/Quiet /NoRestart /Online /Enable-Feature /FeatureName:MicrosoftWindowsPowerShellV2";
            }
            //Windows Vista or Windows Server 2008
            else if (RequiredComponentsCommon.IsOSVersionAbove6())
            {
                exePath = "wusa.exe";
                // The path is quoted so a package root containing spaces reaches wusa as a single
                // argument.
                arguments = "\"" + PackageFilePath + "\" /quiet /norestart";
            }
            //Windows Server 2003 or Windows XP
            else if (RequiredComponentsCommon.IsWindows2003() || RequiredComponentsCommon.IsWindowsXP())
            {
                // Here the package itself is the executable; the quotes keep a path with spaces
                // whole.
                exePath = "\"" + PackageFilePath + "\"";
                // Writes the installer's own log into the setup log directory, e.g. <setup log
                // dir>\WinRM20Setup.log.
                arguments = string.Format("/quiet /norestart /log:\"{0}\"", Path.Combine(SetupLog.GetLanritorSetupLogFileDir(), "WinRM20Setup.log"));
            }

            SetupLog.Info(string.Format(GetInstallResourceManager().GetString("IDS_Installing"), productName));
            SetupLog.Info("exePath = " + exePath);
            SetupLog.Info("arguments = " + arguments);
            
            installProcess.StartInfo.FileName = exePath;
            installProcess.StartInfo.Arguments = arguments;
            // UseShellExecute must be false for CreateNoWindow to take effect, and it makes
            // FileName a program to run rather than a document to open.
            installProcess.StartInfo.UseShellExecute = false;
            installProcess.StartInfo.CreateNoWindow = true;
            installProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            installProcess.Start();

            // 0 is installation success
            // 1/2359302 is installation success, but need to reboot
            // 3010 is installation success, need reboot
            if (installProcess.WaitForExit((int)new TimeSpan(0, 30, 0).TotalMilliseconds))
            {
                // Reached only when the process exited within 30 minutes, passed to WaitForExit as
                // 30 × 60 × 1000 = 1,800,000 ms.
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
                    // Any other code, including failure codes, is only logged: requireReboot stays
                    // as it was and LastError is not set, so success has to be judged with
                    // IsInstallOK.
                    SetupLog.Info(string.Format("{0} installation ExitCode = {1} ", productName, installProcess.ExitCode.ToString()));
                }
            }
            else
            {
                // A timeout is the only path in Install that sets LastError.
                LastError = string.Format(GetInstallResourceManager().GetString("IDS_OMAbortedDueToTimeout"), productName);
                SetupLog.Fatal(LastError);
            }
        }

        public override bool IsInstallOK()
        {
            // Delegates to RequiredComponentsCommon and does not depend on the exit code Install
            // saw.
            return RequiredComponentsCommon.IsWSMan20OK();
        }

        public override bool Download()
        {
            // Windows 7 and above enable the built-in feature with DISM, so there is nothing to
            // fetch and the method reports success.
            if (!RequiredComponentsCommon.IsOSVersionAbove61())
            {
                SetupLog.Info(string.Format(GetInstallResourceManager().GetString("IDS_Downloading"), productName));
                // Reading PackageFilePath here also fills its cache and runs CreatePath before the
                // download starts.
                return DownloadPackage(PackageFilePath, DownloadUrlKey);
            }

            return true;
        }

        public override string GetLastError()
        {
            return LastError;
        }

        /// <summary>
        /// Stays null unless Install timed out, so GetLastError returns null in every other case.
        /// </summary>
        private string LastError { get; set; }

        public override string GetProductName()
        {
            return productName;
        }

        public override string GetDestinationFolder()
        {
            return null;
        }

        public override string GetRequiredDiskSpace()
        {
            // The setting string is returned as is, without parsing.
            return SupportProvider.GetSettingValue(EInstallSupportGroupName.MaxOmInstallSupport,
               EInstallSupportProductName.WinRM20,
               EInstallSupportSettingName.DiskSpaceRequired);
        }


        public override int GetRequiredTimeInSeconds()
        {
            // Convert.ToInt32 returns 0 for a null setting and throws FormatException for
            // non-numeric text.
            return Convert.ToInt32(SupportProvider.GetSettingValue(EInstallSupportGroupName.MaxOmInstallSupport,
                EInstallSupportProductName.WinRM20,
                EInstallSupportSettingName.TimeToInstall));
        }

        public override bool RequireReboot()
        {
            return requireReboot;
        }

        /// <summary>
        /// Picks the setting name by OS, reads it once and caches it; IsWindowsXP is tested first,
        /// so every XP edition maps to DownloadUrl_WindowsXP whatever its bitness. Example: a
        /// 32-bit Vista machine is not XP and not 64-bit, so it falls to the version 6 branch and
        /// uses DownloadUrl_32bit.
        /// </summary>
        public string DownloadUrlKey
        {
            get
            {
                if (string.IsNullOrEmpty(downloadUrlKey))
                {
                    EInstallSupportSettingName keyName = EInstallSupportSettingName.DownloadUrl;
                    if (RequiredComponentsCommon.IsWindowsXP())
                    {
                        keyName = EInstallSupportSettingName.DownloadUrl_WindowsXP;
                    }
                    else if (Is64BitOperatingSystem())
                    {
                        //for Windows 64bit OS we have two packages need to check. 
                        //one is for Vista/2008 and after, another is for other Win64bit OS. 
                        if (RequiredComponentsCommon.IsOSVersionAbove6())
                        {
                            //Windows 64bit OS from Vista/2008 on.
                            keyName = EInstallSupportSettingName.DownloadUrl_64bit;
                        }
                        else
                        {
                            //win2003-64 bit or XP 64 bit.
                            keyName = EInstallSupportSettingName.DownloadUrl_64bit_Win2k3;
                        }
                    }
                    else if (RequiredComponentsCommon.IsOSVersionAbove6())
                    {
                        //Vista/2008 and after
                        keyName = EInstallSupportSettingName.DownloadUrl_32bit;
                    }
                    else
                    {
                        //Win2003/XP or other XP OS or XPE. All this keys are WS2k3 key.
                        keyName = EInstallSupportSettingName.DownloadUrl_32bit_Win2k3;
                    }

                    // Same group and product as the disk-space and install-time settings; only the
                    // setting name varies.
                    downloadUrlKey = SupportProvider.GetSettingValue(
                        EInstallSupportGroupName.MaxOmInstallSupport,
                        EInstallSupportProductName.WinRM20,
                        keyName);
                }

                return downloadUrlKey;
            }
        }

        /// <summary>
        /// Builds the local package path under PackageRoot with the same branch order as
        /// DownloadUrlKey, so the file name corresponds to the download key chosen for that OS.
        /// Example: 32-bit Windows Server 2003 is not XP and not 64-bit, and is below version 6,
        /// giving PackageRoot\x86\WindowsServer2003-KB968930-x86-ENG.exe.
        /// </summary>
        protected string PackageFilePath
        {
            //1) Windows XP x86:
            //\Package\Dependency\WinRm\WindowsXP-KB968930-x86-ENG.exe
            //2) Windows Server 2003 x86:
            //\Package\Dependency\WinRm\x86\WindowsServer2003-KB968930-x86-ENG.exe
            //3) Windows Server 2003 x64:
            //\Package\Dependency\WinRm\x64\WindowsServer2003-KB968930-x64-ENG.exe
            //4) Windows Server 2008 R2 x64 / Windows 7 x64:
            //\Package\Dependency\WinRm\x64\Windows6.0-KB968930-x64.msu
            //5) Windows Server 2008 x86 / Windows Vista x86:
            //\Package\Dependency\WinRm\x86\Windows6.0-KB968930-x86.msu
            //6) Windows Server 2008 x64 / Windows Vista x64:
            //\Package\Dependency\WinRm\x64\Windows6.0-KB968930-x64.msu

            get
            {
                if (String.IsNullOrEmpty(_packagefilePath))
                {
                    _packagefilePath = PackageRoot;
                    if (RequiredComponentsCommon.IsWindowsXP())
                    {
                        // The XP package sits directly in PackageRoot, with no x86 or x64
                        // subfolder.
                        _packagefilePath = System.IO.Path.Combine(_packagefilePath, "WindowsXP-KB968930-x86-ENG.exe");
                    }
                    else if (Is64BitOperatingSystem())
                    {
                        _packagefilePath = Path.Combine(_packagefilePath, "x64");
                        if (RequiredComponentsCommon.IsOSVersionAbove6())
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
                        if (RequiredComponentsCommon.IsOSVersionAbove6())
                        {
                            _packagefilePath = Path.Combine(_packagefilePath, "Windows6.0-KB968930-x86.msu");
                        }
                        else
                        {
                            _packagefilePath = Path.Combine(_packagefilePath, "WindowsServer2003-KB968930-x86-ENG.exe");
                        }
                    }
                }

                // Called on every read, cached or not, before the path is returned.
                CreatePath(_packagefilePath);

                return _packagefilePath;
            }
        }
    }
}
