using System;
using System.Diagnostics;
using System.IO;
using LANRITOR.Common.OMInstall;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.Component;

namespace MWInstallManager.OMInstall
{
    /// <summary>
    /// Installs Windows PowerShell 2.0, which SQL Server Management Studio needs: a Windows feature
    /// enabled with DISM from Windows 7 / 2008 R2 on, the Windows Management Framework package
    /// (KB968930) through wusa on Vista / 2008 and its exe on XP / 2003.
    /// </summary>
    public class ComponentPowerShell : MWComponent
    {
        private bool requireReboot;
        private string productName = "Windows PowerShell 2.0";

        public ComponentPowerShell(InstallPreferenceXmlProvider preferenceProvider, InstallSupportXmlProvider supportProvider)
            : base(preferenceProvider, supportProvider)
        {
        }

        private string PackageFilePath
        {
            get
            {
                string bits = Is64BitOperatingSystem() ? "x64" : "x86";
                if (RequiredComponentsCommon.IsOSVersionAbove6())
                {
                    return Path.Combine(PackageRoot, "Windows6.0-KB968930-" + bits + ".msu");
                }
                if (RequiredComponentsCommon.IsWindowsXP())
                {
                    return Path.Combine(PackageRoot, "WindowsXP-KB968930-x86-ENG.exe");
                }
                return Path.Combine(PackageRoot, "WindowsServer2003-KB968930-" + bits + "-ENG.exe");
            }
        }

        private EInstallSupportSettingName DownloadUrlKey
        {
            get
            {
                if (RequiredComponentsCommon.IsOSVersionAbove6())
                {
                    return Is64BitOperatingSystem() ? EInstallSupportSettingName.DownloadUrlX64Vista : EInstallSupportSettingName.DownloadUrlX86Vista;
                }
                if (RequiredComponentsCommon.IsWindowsXP())
                {
                    return EInstallSupportSettingName.DownloadUrlX86WinXP;
                }
                return Is64BitOperatingSystem() ? EInstallSupportSettingName.DownloadUrlX64Win2003 : EInstallSupportSettingName.DownloadUrlX86Win2003;
            }
        }

        public override void Install(Process installProcess)
        {
            int? exitCode;
            if (RequiredComponentsCommon.IsOSVersionAbove61())
            {
                exitCode = LaunchInstaller(installProcess, "DISM.exe", "/Quiet /NoRestart /Online /Enable-Feature /FeatureName:MicrosoftWindowsPowerShellV2", 30);
            }
            else if (RequiredComponentsCommon.IsOSVersionAbove6())
            {
                exitCode = LaunchInstaller(installProcess, "wusa.exe", string.Format("\"{0}\" /quiet /norestart", PackageFilePath), 30);
            }
            else
            {
                exitCode = LaunchInstaller(installProcess, PackageFilePath, "/quiet /norestart", 30);
            }

            LastError = InstallerError(exitCode, ref requireReboot) ?? LastError;
        }

        public override bool IsInstallOK()
        {
            return RequiredComponentsCommon.IsPowerShell_OK("2");
        }

        public override bool Configure()
        {
            return true;
        }

        public override bool Download()
        {
            if (RequiredComponentsCommon.IsOSVersionAbove61())
            {
                return true;
            }

            return DownloadPackage(PackageFilePath, SupportProvider.GetSettingValue(EInstallSupportGroupName.SqlToolGroup, EInstallSupportProductName.PowerShell, DownloadUrlKey));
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

        public override string GetRequiredDiskSpace()
        {
            return SupportProvider.GetSettingValue(EInstallSupportGroupName.SqlToolGroup, EInstallSupportProductName.PowerShell, EInstallSupportSettingName.RequiredDiskSpaceInGB);
        }

        public override int GetRequiredTimeInSeconds()
        {
            return Convert.ToInt32(SupportProvider.GetSettingValue(EInstallSupportGroupName.SqlToolGroup, EInstallSupportProductName.PowerShell, EInstallSupportSettingName.InstallationTimeInSeconds));
        }

        public override bool RequireReboot()
        {
            return requireReboot;
        }
    }
}
