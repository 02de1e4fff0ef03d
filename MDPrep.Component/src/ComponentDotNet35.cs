using System;
using System.Diagnostics;
using System.IO;
using LANRITOR.Setup;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.Component;

namespace MDPrep.Component
{
    /// <summary>
    /// Installs the .NET Framework 3.5 SP1 that Windows Management Framework 2.0 needs: a Windows
    /// feature enabled with DISM from Windows 7 / 2008 R2 on, the downloaded installer before.
    /// </summary>
    public class ComponentDotNet35 : MWComponent
    {
        private bool requireReboot;
        private string productName = ".NET Framework 3.5 SP1";

        public ComponentDotNet35()
            : base(CreatePreferenceProvider(), CreateSupportProvider())
        {
        }

        private string PackageFilePath
        {
            get { return Path.Combine(PackageRoot, "dotnetfx35.exe"); }
        }

        public override void Install(Process installProcess)
        {
            int? exitCode;
            if (RequiredComponentsCommon.IsOSVersionAbove61())
            {
                exitCode = LaunchInstaller(installProcess, "DISM.exe", "/Quiet /NoRestart /Online /Enable-Feature /FeatureName:NetFx3 /All", 45);
            }
            else
            {
                exitCode = LaunchInstaller(installProcess, PackageFilePath, "/q /norestart", 45);
            }

            LastError = InstallerError(exitCode, ref requireReboot) ?? LastError;
        }

        public override bool IsInstallOK()
        {
            return CheckDotNetVersion.IsDotNet35P1OK();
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

            return DownloadPackage(PackageFilePath, SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, EInstallSupportProductName.DotNet35, EInstallSupportSettingName.DownloadUrlX86));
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
            return SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, EInstallSupportProductName.DotNet35, EInstallSupportSettingName.RequiredDiskSpaceInGB);
        }

        public override int GetRequiredTimeInSeconds()
        {
            return Convert.ToInt32(SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, EInstallSupportProductName.DotNet35, EInstallSupportSettingName.InstallationTimeInSeconds));
        }

        public override bool RequireReboot()
        {
            return requireReboot;
        }
    }
}
