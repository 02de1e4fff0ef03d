using System;
using System.Diagnostics;
using System.IO;
using LANRITOR.Setup;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.Component;

namespace MDPrep.Component
{
    /// <summary>
    /// Installs the .NET Framework 4.6 that Windows Management Framework 3.0 needs, with its offline
    /// installer.
    /// </summary>
    public class ComponentDotNet4 : MWComponent
    {
        private bool requireReboot;
        private string productName = ".NET Framework 4.6";

        public ComponentDotNet4()
            : base(CreatePreferenceProvider(), CreateSupportProvider())
        {
        }

        private string PackageFilePath
        {
            get { return Path.Combine(PackageRoot, "NDP46-KB3045557-x86-x64-AllOS-ENU.exe"); }
        }

        public override void Install(Process installProcess)
        {
            string log = Path.Combine(SetupLog.GetLanritorSetupLogFileDir(), "DotNet46SetupLog.html");
            int? exitCode = LaunchInstaller(installProcess, PackageFilePath, string.Format("/q /norestart /log \"{0}\"", log), 45);
            LastError = InstallerError(exitCode, ref requireReboot) ?? LastError;
        }

        public override bool IsInstallOK()
        {
            return RequiredComponentsCommon.IsDotNetFramework46OK();
        }

        public override bool Configure()
        {
            return true;
        }

        public override bool Download()
        {
            EInstallSupportSettingName urlKey = Is64BitOperatingSystem() ? EInstallSupportSettingName.DownloadUrlX64 : EInstallSupportSettingName.DownloadUrlX86;
            return DownloadPackage(PackageFilePath, SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, EInstallSupportProductName.DotNet4, urlKey));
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
            return SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, EInstallSupportProductName.DotNet4, EInstallSupportSettingName.RequiredDiskSpaceInGB);
        }

        public override int GetRequiredTimeInSeconds()
        {
            return Convert.ToInt32(SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, EInstallSupportProductName.DotNet4, EInstallSupportSettingName.InstallationTimeInSeconds));
        }

        public override bool RequireReboot()
        {
            return requireReboot;
        }
    }
}
