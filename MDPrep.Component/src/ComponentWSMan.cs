/*
 * Brings Windows Remote Management (WS-Man) and its PowerShell up to a usable version on the local
 * machine, then configures it through winrm.vbs. Install branches on UpgradeWSMan: the upgrade
 * path aims at 3.0 wherever the OS allows it, while the non-upgrade path accepts whichever of 2.0
 * or 3.0 is already present. Either path hands the actual work to ComponentWSMan2 or
 * ComponentWSMan3, first installing the .NET component each needs, and folds their reboot flags
 * into requireReboot. IsInstallOK reads that flag before anything else. Configure does nothing and
 * reports success when neither version is present, so it only has an effect after Install has
 * produced a working version.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.XPath;

using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.Component;
using HelpUtils = Midalin.MW.Install.Business.RequiredComponentsCommon;
using OSVersionHelper = Midalin.MW.Install.Business.RequiredComponentsCommon;
using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;

namespace MDPrep.Component
{
    /// <summary>
    /// Subclassed by ComponentWSMan2 and ComponentWSMan3, which reuse the provider wiring and
    /// helpers here but keep their own private reboot flag, product name and last error.
    /// </summary>
    public class ComponentWSMan : MWComponent
    {

        /// <summary>
        /// Set to true by both constructors; it selects the install path in Install and the version
        /// check in IsInstallOK.
        /// </summary>
        public bool UpgradeWSMan { get; set; }

        /// <summary>
        /// Set only by the private install helpers after a child component has run, so it is false
        /// until Install does real work; exposed through RequireReboot.
        /// </summary>
        bool requireReboot;

        string productName = "Windows Management Framework";

        /// <summary>
        /// Starts true and is cleared when the OS supports neither framework version; nothing in
        /// this class sets it back to true.
        /// </summary>
        public bool IsOSReady = true;

        /// <summary>
        /// Builds its own preference and support providers; the other constructor takes them from
        /// the caller.
        /// </summary>
        public ComponentWSMan()
            : base(CreatePreferenceProvider(), CreateSupportProvider())
        {
            UpgradeWSMan = true;
        }

        public ComponentWSMan(InstallPreferenceXmlProvider preferenceProvider, InstallSupportXmlProvider installSupportProvider)
            : base(preferenceProvider, installSupportProvider)
        {
            UpgradeWSMan = true;
        }

        /// <summary>
        /// The passed process is not used by either path; each child component is given a new
        /// Process of its own.
        /// </summary>
        public override void Install(Process installProcess)
        {
            if (UpgradeWSMan)
            {
                InstallWithUpgrade(installProcess);
            }
            else
            {
                InstallWithoutUpgrade(installProcess);
            }
        }

        /// <summary>
        /// Accepts an existing 2.0 or 3.0 as enough, and installs only when neither WS-Man version
        /// is OK or the matching PowerShell is missing. Example: with 2.0 OK but PowerShell 2
        /// missing, 2.0 is reinstalled and 3.0 is never considered.
        /// </summary>
        void InstallWithoutUpgrade(Process installProcess)
        {
            // If WS-Man 3.0 is alredy intalled then no need to install. And vice-versa.
            if (!HelpUtils.IsWSMan20OK())
            {
                if (!HelpUtils.IsWSMan30OK())
                {
                    // If the OS supports WS-Man 3.0, install that else go with WS-Man 2.0
                    if (HelpUtils.IsOSReadyForInstallingWSMan30())
                    {
                        // Windows Vista and Server 2008 supports WinRM 2 and not WinRM 3
                        if (OSVersionHelper.IsWindows2008OrVista())
                        {
                            InstallWSMan2();
                        }
                        else
                        {
                            InstallWSMan3();
                        }
                    }
                    // If OS supports WS-Man 2.0, install that.
                    else if (HelpUtils.IsOSReadyForInstallingWSMan20())
                    {
                        InstallWSMan2();
                    }
                    // Reaching this code mean we are on a wrong OS for installing WinRM
                    else
                    {
                        // Nothing is installed here, and because neither version is OK,
                        // IsInstallOK in this mode then returns false.
                        IsOSReady = false;

                        SetupLog.Info("Operating System is not ready for Windows Management Framework 3.0 or Windows Management Framework 2.0 installation. OS version: " + Environment.OSVersion.ToString());
                    }
                }
                else if (!HelpUtils.IsPowerShell_OK("3"))
                {
                    SetupLog.Info("PowerShell 3.0 is not installed.");
                    InstallWSMan3();
                }
            }
            else if (!HelpUtils.IsPowerShell_OK("2"))
            {
                SetupLog.Info("PowerShell 2.0 is not installed.");
                InstallWSMan2();
            }
        }

        /// <summary>
        /// Targets the newest version the OS allows: 3.0 where IsOSReadyForInstallingWSMan30 holds,
        /// except that Vista and Server 2008 stop at 2.0, and 2.0 elsewhere. Example: when both the
        /// 3.0 readiness and the Vista/2008 checks hold, 3.0 is absent and 2.0 is OK, nothing is
        /// installed and nothing is logged.
        /// </summary>
        void InstallWithUpgrade(Process installProcess)
        {
            // If OS supports WS-Man 3.0, install that.
            if (HelpUtils.IsOSReadyForInstallingWSMan30())
            {
                if (!HelpUtils.IsWSMan30OK())
                {
                    // Same rule as the non-upgrade path: this OS gets 2.0, and only when 2.0 is
                    // not already OK.
                    if (OSVersionHelper.IsWindows2008OrVista())
                    {
                        if (!HelpUtils.IsWSMan20OK())
                        {
                            SetupLog.Info("WinRM 2.0 is not installed on " + Environment.OSVersion.ToString());
                            InstallWSMan2();
                        }
                    }
                    else
                    {
                        SetupLog.Info("WinRM 3.0 is not installed on " + Environment.OSVersion.ToString());
                        InstallWSMan3();
                    }
                }
                else
                {
                    // An existing 3.0 is only touched when PowerShell 3 is missing, by rerunning
                    // the 3.0 install.
                    SetupLog.Info("WinRM 3 is already installed on " + Environment.OSVersion.ToString());
                    if (!HelpUtils.IsPowerShell_OK("3"))
                    {
                        SetupLog.Info("PowerShell 3.0 is not installed.");
                        InstallWSMan3();
                    }
                }

            }
            // If OS supports WS-Man 2.0, install that.
            else if (HelpUtils.IsOSReadyForInstallingWSMan20())
            {
                if (!HelpUtils.IsWSMan20OK())
                {
                    SetupLog.Info("WinRM 2.0 is not installed on " + Environment.OSVersion.ToString());
                    InstallWSMan2();
                }
                else
                {
                    SetupLog.Info("WinRM 2 is already installed on " + Environment.OSVersion.ToString());
                    if (!HelpUtils.IsPowerShell_OK("2"))
                    {
                        SetupLog.Info("PowerShell 2.0 is not installed.");
                        InstallWSMan2();
                    }
                }
            }
            // Reaching this code mean we are on a wrong OS for installing WinRM
            else
            {
                // Nothing is installed; in this mode IsInstallOK treats such an OS as satisfied
                // and returns true.
                IsOSReady = false;

                SetupLog.Info("Operating System is not ready for Windows Management Framework 3.0 or Windows Management Framework 2.0 installation. OS version: " + Environment.OSVersion.ToString());
            }
        }

        /// <summary>
        /// The reboot check comes first, so once requireReboot has been set this instance reports
        /// false regardless of the installed versions.
        /// </summary>
        public override bool IsInstallOK()
        {
            if (RequireReboot())
                return false;

            if (UpgradeWSMan)
            {
                if (HelpUtils.IsOSReadyForInstallingWSMan30())
                    return HelpUtils.IsWSMan30OK();
                else if (HelpUtils.IsOSReadyForInstallingWSMan20())
                    return HelpUtils.IsWSMan20OK();
                else
                {
                    // An unsupported OS counts as installed OK in upgrade mode, and IsOSReady
                    // records the reason.
                    IsOSReady = false;

                    return true;
                }
            }
            else
                return (HelpUtils.IsWSMan20OK() || HelpUtils.IsWSMan30OK());// if either version is OK, return true
        }

        /// <summary>
        /// Runs winrm.vbs through cscript for quickconfig and then once per settings group, in that
        /// order. A failed step clears retStatus and overwrites LastError but does not stop later
        /// steps, so every step is attempted and LastError names only the product, not the failing
        /// step.
        /// </summary>
        public override bool Configure()
        {
            // With no working version there is nothing to configure, and this counts as success.
            if (!HelpUtils.IsWSMan30OK() && !HelpUtils.IsWSMan20OK())
                return true;

            bool retStatus = true;

            string exePath = "";
            string arguments = "";

            SetupLog.Info(string.Format(GetInstallResourceManager().GetString("IDS_Configuring"), productName));

            exePath = "cscript.exe";
            arguments = string.Format("{0} quickconfig -q",
                Path.Combine(Environment.SystemDirectory, "winrm.vbs"));


            if (!LaunchConfigureProcess(exePath, arguments, CurrentDir))
            {
                LastError = string.Format(GetInstallResourceManager().GetString("IDS_FailedToConfigure"), productName);

                retStatus = false;
            }

            arguments = "set winrm/config @{MaxEnvelopeSizekb = \"2000\"}";
            arguments = string.Format("{0} {1} ",
                Path.Combine(Environment.SystemDirectory, "winrm.vbs"), arguments);

            if (!LaunchConfigureProcess(exePath, arguments, CurrentDir))
            {
                LastError = string.Format(GetInstallResourceManager().GetString("IDS_FailedToConfigure"), productName);

                retStatus = false;
            }


            arguments = "set winrm/config/client @{TrustedHosts=\" * \"}";
            arguments = string.Format("{0} {1} ",
                Path.Combine(Environment.SystemDirectory, "winrm.vbs"), arguments);

            if (!LaunchConfigureProcess(exePath, arguments, CurrentDir))
            {
                LastError = string.Format(GetInstallResourceManager().GetString("IDS_FailedToConfigure"), productName);

                retStatus = false;
            }


            arguments = "set winrm/config/client/auth @{Basic=\"true\"}";
            arguments = string.Format("{0} {1} ",
                Path.Combine(Environment.SystemDirectory, "winrm.vbs"), arguments);

            if (!LaunchConfigureProcess(exePath, arguments, CurrentDir))
            {
                LastError = string.Format(GetInstallResourceManager().GetString("IDS_FailedToConfigure"), productName);

                retStatus = false;
            }

            arguments = "set winrm/config/service @{EnumerationTimeoutms=\"240000\";MaxConcurrentOperationsPerUser=\"1500\";MaxConnections=\"50\"}";
            arguments = string.Format("{0} {1} ",
                Path.Combine(Environment.SystemDirectory, "winrm.vbs"), arguments);

            if (!LaunchConfigureProcess(exePath, arguments, CurrentDir))
            {
                LastError = string.Format(GetInstallResourceManager().GetString("IDS_FailedToConfigure"), productName);

                retStatus = false;
            }

            arguments = "set winrm/config/service/auth @{Basic=\"true\"}";
            arguments = string.Format("{0} {1} ",
                Path.Combine(Environment.SystemDirectory, "winrm.vbs"), arguments);

            if (!LaunchConfigureProcess(exePath, arguments, CurrentDir))
            {
                LastError = string.Format(GetInstallResourceManager().GetString("IDS_FailedToConfigure"), productName);

                retStatus = false;
            }


            // Extra service settings are applied only when 3.0 is OK; unlike the earlier steps, a
            // failure here does not set LastError.
            if (HelpUtils.IsWSMan30OK())
            {
                arguments = "set winrm/config/service  @{AllowRemoteAccess = \"true\";MaxConnections=\"300\"}";
                arguments = string.Format("{0} {1} ",
                    Path.Combine(Environment.SystemDirectory, "winrm.vbs"), arguments);

                // The launch is the left operand so it runs even after an earlier failure; with
                // the operands swapped, a false retStatus would skip it.
                retStatus = LaunchConfigureProcess(exePath, arguments, CurrentDir) && retStatus;
            }

            return retStatus;
        }

        public override bool Download()
        {
            return true;
        }

        /// <summary>
        /// Holds only the most recent failure; earlier failures from Configure are overwritten.
        /// </summary>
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

        /// <summary>
        /// Returned as the raw setting string from the support provider's WSMan entry, without
        /// parsing.
        /// </summary>
        public override string GetRequiredDiskSpace()
        {
            return SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup,
                EInstallSupportProductName.WSMan, EInstallSupportSettingName.RequiredDiskSpaceInGB);
        }

        /// <summary>
        /// Convert.ToInt32 turns a null setting into 0 and throws FormatException on non-numeric
        /// text.
        /// </summary>
        public override int GetRequiredTimeInSeconds()
        {
            return Convert.ToInt32(SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup,
                EInstallSupportProductName.WSMan, EInstallSupportSettingName.InstallationTimeInSeconds));
        }

        /// <summary>
        /// Reflects only installs run by this instance's helpers; it is not read back from the
        /// system.
        /// </summary>
        public override bool RequireReboot()
        {
            return requireReboot;
        }
        /// <summary>
        /// ignoreError defaults to false and every call in this class uses that default; both flags
        /// are passed through to SetupHelper unchanged.
        /// </summary>
        private bool LaunchConfigureProcess(string exePath, string arguments, string workingDirectory, bool ignoreError = false)
        {
            return SetupHelper.StartHiddenProcessWithStandardOutputToSetupLog(exePath, arguments, workingDirectory, ignoreError, true);
        }
        /// <summary>
        /// Installs the .NET prerequisite when its check fails, then downloads and runs the 3.0
        /// component on a fresh Process. The OR keeps any reboot request already raised, including
        /// one from the .NET step just before.
        /// </summary>
        private void InstallWSMan3()
        {
            if (!HelpUtils.IsDotNetFramework46OK())
            {
                InstallDotNet4();
            }

            SetupLog.Info("Installing Windows Management Framework 3.0...");
            ComponentWSMan3 winrm = new ComponentWSMan3();
            winrm.Download();

            Process winrm_Process = new Process();
            winrm.Install(winrm_Process);
            requireReboot = winrm.RequireReboot() || requireReboot;
        }

        /// <summary>
        /// Same sequence as InstallWSMan3, using the 2.0 prerequisite check and the 2.0 component.
        /// </summary>
        private void InstallWSMan2()
        {
            if (!CheckDotNetVersion.IsDotNet35P1OK())
            {
                InstallDotNet35();
            }

            SetupLog.Info("Installing Windows Management Framework 2.0...");
            ComponentWSMan2 winrm = new ComponentWSMan2();
            winrm.Download();

            Process winrm_Process = new Process();
            winrm.Install(winrm_Process);
            requireReboot = winrm.RequireReboot() || requireReboot;
        }

        /// <summary>
        /// Assigns rather than ORs, so this component's result replaces any earlier reboot flag;
        /// the framework install that follows then ORs its own flag onto it.
        /// </summary>
        private void InstallDotNet4()
        {
            SetupLog.Info("Installing DotNet 4.0 for Windows Management Framework 3.0...");
            ComponentDotNet4 dotnet4 = new ComponentDotNet4();
            dotnet4.Download();

            Process dotnet4_Process = new Process();
            dotnet4.Install(dotnet4_Process);
            requireReboot = dotnet4.RequireReboot();
        }

        /// <summary>
        /// Uses the same assignment as InstallDotNet4, so the 2.0 install that follows ORs onto
        /// this result.
        /// </summary>
        private void InstallDotNet35()
        {
            SetupLog.Info("Installing DotNet 3.3 SP1 for Windows Management Framework 2.0...");
            ComponentDotNet35 dotnet35 = new ComponentDotNet35();
            dotnet35.Download();

            Process dotnet35_Process = new Process();
            dotnet35.Install(dotnet35_Process);
            requireReboot = dotnet35.RequireReboot();
        }
    }
}
