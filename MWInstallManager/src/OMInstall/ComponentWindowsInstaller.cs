using System;
using System.Diagnostics;
using System.IO;
using LANRITOR.Common.OMInstall;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.Component;

namespace MWInstallManager.OMInstall
{
    /// <summary>
    /// Installs Windows Installer 4.5 (KB942288), which SQL Express setup needs, on the Windows versions
    /// that lack it: the .msu through wusa on Vista / 2008, the package's own exe on XP / 2003.
    /// </summary>
    public class ComponentWindowsInstaller : MWComponent
    {
        private bool requireReboot;
        private string productName = "Windows Installer 4.5";

        public ComponentWindowsInstaller(InstallPreferenceXmlProvider preferenceProvider, InstallSupportXmlProvider supportProvider)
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
                    return Path.Combine(PackageRoot, "Windows6.0-KB942288-v2-" + bits + ".msu");
                }
                if (RequiredComponentsCommon.IsWindowsXP())
                {
                    return Path.Combine(PackageRoot, "WindowsXP-KB942288-v3-x86.exe");
                }
                return Path.Combine(PackageRoot, "WindowsServer2003-KB942288-v4-" + bits + ".exe");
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
            if (RequiredComponentsCommon.IsOSVersionAbove6())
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
            return RequiredComponentsCommon.IsWindowsInstallerOK();
        }

        public override bool Configure()
        {
            return true;
        }

        public override bool Download()
        {
            return DownloadPackage(PackageFilePath, SupportProvider.GetSettingValue(EInstallSupportGroupName.SqlExpressGroup, EInstallSupportProductName.WindowsInstaller, DownloadUrlKey));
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
            return SupportProvider.GetSettingValue(EInstallSupportGroupName.SqlExpressGroup, EInstallSupportProductName.WindowsInstaller, EInstallSupportSettingName.RequiredDiskSpaceInGB);
        }

        public override int GetRequiredTimeInSeconds()
        {
            return Convert.ToInt32(SupportProvider.GetSettingValue(EInstallSupportGroupName.SqlExpressGroup, EInstallSupportProductName.WindowsInstaller, EInstallSupportSettingName.InstallationTimeInSeconds));
        }

        public override bool RequireReboot()
        {
            return requireReboot;
        }
    }
}
