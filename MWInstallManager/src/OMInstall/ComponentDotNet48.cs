using System;
using System.Diagnostics;
using System.IO;
using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.Component;

namespace MWInstallManager.OMInstall
{
    /// <summary>
    /// Installs the .NET Framework 4.8 with its offline installer: quietly, or with the installer's
    /// progress window when SilentInstall is off.
    /// </summary>
    public class ComponentDotNet48 : MWComponent
    {
        private bool requireReboot;
        private string productName = ".NET Framework 4.8";

        public ComponentDotNet48(InstallPreferenceXmlProvider preferenceProvider, InstallSupportXmlProvider supportProvider)
            : base(preferenceProvider, supportProvider)
        {
        }

        private string PackageFilePath
        {
            get { return Path.Combine(PackageRoot, "ndp48-x86-x64-allos-enu.exe"); }
        }

        public override void Install(Process installProcess)
        {
            string log = Path.Combine(SetupLog.GetLanritorSetupLogFileDir(), "DotNet48SetupLog.html");
            string arguments = string.Format("{0} /norestart /log \"{1}\"", SilentInstall ? "/q" : "/passive", log);
            int? exitCode = LaunchInstaller(installProcess, PackageFilePath, arguments, 45);
            if (exitCode == 1602)
            {
                IsInstallCanceled = true;
            }
            else
            {
                LastError = InstallerError(exitCode, ref requireReboot) ?? LastError;
            }
        }

        public override bool IsInstallOK()
        {
            return CheckDotNetVersion.IsDotNet4OKForOM();
        }

        public override bool Configure()
        {
            return true;
        }

        public override bool Download()
        {
            return DownloadPackage(PackageFilePath, SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, EInstallSupportProductName.DotNet48, EInstallSupportSettingName.DownloadUrlX64));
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
            return SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, EInstallSupportProductName.DotNet48, EInstallSupportSettingName.RequiredDiskSpaceInGB);
        }

        public override int GetRequiredTimeInSeconds()
        {
            return Convert.ToInt32(SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, EInstallSupportProductName.DotNet48, EInstallSupportSettingName.InstallationTimeInSeconds));
        }

        public override bool RequireReboot()
        {
            return requireReboot;
        }
    }
}
