using System;
using System.Diagnostics;
using System.IO;
using LANRITOR.Common.OMInstall;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.Component;

namespace MWInstallManager.OMInstall
{
    /// <summary>
    /// Installs SQL Server Management Studio (the management tools of SQL Server setup), the optional
    /// tool for the Onsite Manager's database.
    /// </summary>
    public class ComponentSqlStudio : MWComponent
    {
        private bool requireReboot;
        private string productName = "Microsoft SQL Server Management Studio";

        public ComponentSqlStudio(InstallPreferenceXmlProvider preferenceProvider, InstallSupportXmlProvider supportProvider)
            : base(preferenceProvider, supportProvider)
        {
        }

        private string PackageFilePath
        {
            get { return Path.Combine(PackageRoot, Is64BitOperatingSystem() ? "SQLManagementStudio_x64_ENU.exe" : "SQLManagementStudio_x86_ENU.exe"); }
        }

        public override void Install(Process installProcess)
        {
            string arguments = string.Format("{0} /ACTION=Install /FEATURES=Tools /IACCEPTSQLSERVERLICENSETERMS", SilentInstall ? "/Q" : "/QS");
            int? exitCode = LaunchInstaller(installProcess, PackageFilePath, arguments, 60);
            LastError = InstallerError(exitCode, ref requireReboot) ?? LastError;
        }

        public override bool IsInstallOK()
        {
            return RequiredComponentsCommon.IsSQLExpressManagementStudioOK();
        }

        public override bool Configure()
        {
            return true;
        }

        public override bool Download()
        {
            EInstallSupportSettingName urlKey = Is64BitOperatingSystem() ? EInstallSupportSettingName.DownloadUrlX64 : EInstallSupportSettingName.DownloadUrlX86;
            return DownloadPackage(PackageFilePath, SupportProvider.GetSettingValue(EInstallSupportGroupName.SqlToolGroup, EInstallSupportProductName.SqlTool, urlKey));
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
            return SupportProvider.GetSettingValue(EInstallSupportGroupName.SqlToolGroup, EInstallSupportProductName.SqlTool, EInstallSupportSettingName.RequiredDiskSpaceInGB);
        }

        public override int GetRequiredTimeInSeconds()
        {
            return Convert.ToInt32(SupportProvider.GetSettingValue(EInstallSupportGroupName.SqlToolGroup, EInstallSupportProductName.SqlTool, EInstallSupportSettingName.InstallationTimeInSeconds));
        }

        public override bool RequireReboot()
        {
            return requireReboot;
        }
    }
}
