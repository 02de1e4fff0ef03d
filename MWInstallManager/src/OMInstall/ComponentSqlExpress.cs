using System;
using System.Diagnostics;
using System.IO;
using LANRITOR.Common.OMInstall;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.Component;

namespace MWInstallManager.OMInstall
{
    /// <summary>
    /// Installs SQL Server Express as the Onsite Manager's own instance MWLPIOMEXPRESS (database engine
    /// only, run by the local system account, administered by the local Administrators, TCP on), into
    /// the folder the preferences name.
    /// </summary>
    public class ComponentSqlExpress : MWComponent
    {
        private bool requireReboot;
        private string productName = "Microsoft SQL Server Express";

        public ComponentSqlExpress(InstallPreferenceXmlProvider preferenceProvider, InstallSupportXmlProvider supportProvider)
            : base(preferenceProvider, supportProvider)
        {
        }

        private string PackageFilePath
        {
            get { return Path.Combine(PackageRoot, Is64BitOperatingSystem() ? "SQLEXPR_x64_ENU.exe" : "SQLEXPR_x86_ENU.exe"); }
        }

        public override void Install(Process installProcess)
        {
            string arguments = string.Format("{0} /ACTION=Install /FEATURES=SQLEngine /INSTANCENAME={1} /SQLSVCACCOUNT=\"NT AUTHORITY\\SYSTEM\" /SQLSYSADMINACCOUNTS=\"BUILTIN\\Administrators\" /TCPENABLED=1 /IACCEPTSQLSERVERLICENSETERMS",
                SilentInstall ? "/Q" : "/QS", RequiredComponentsCommon.OMDefaultSQLInstanceName);
            string destination = GetDestinationFolder();
            if (!string.IsNullOrEmpty(destination))
            {
                arguments += string.Format(" /INSTANCEDIR=\"{0}\"", destination);
            }

            int? exitCode = LaunchInstaller(installProcess, PackageFilePath, arguments, 60);
            LastError = InstallerError(exitCode, ref requireReboot) ?? LastError;
        }

        public override bool IsInstallOK()
        {
            bool instanceNameMatch;
            return RequiredComponentsCommon.IsSQLExpressInstalled(out instanceNameMatch) && instanceNameMatch;
        }

        public override bool Configure()
        {
            return true;
        }

        public override bool Download()
        {
            EInstallSupportSettingName urlKey = Is64BitOperatingSystem() ? EInstallSupportSettingName.DownloadUrlX64 : EInstallSupportSettingName.DownloadUrlX86;
            return DownloadPackage(PackageFilePath, SupportProvider.GetSettingValue(EInstallSupportGroupName.SqlExpressGroup, EInstallSupportProductName.SqlExpress, urlKey));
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

        /// <summary>
        /// Null (SQL Server's default folder) when the preferences name none.
        /// </summary>
        public override string GetDestinationFolder()
        {
            string folder = PreferenceProvider.GetSettingValue(EComponentProductName.SqlExpress, EComponentSettingName.DestinationFolder);
            return string.IsNullOrEmpty(folder) ? null : folder;
        }

        public override string GetRequiredDiskSpace()
        {
            return SupportProvider.GetSettingValue(EInstallSupportGroupName.SqlExpressGroup, EInstallSupportProductName.SqlExpress, EInstallSupportSettingName.RequiredDiskSpaceInGB);
        }

        public override int GetRequiredTimeInSeconds()
        {
            return Convert.ToInt32(SupportProvider.GetSettingValue(EInstallSupportGroupName.SqlExpressGroup, EInstallSupportProductName.SqlExpress, EInstallSupportSettingName.InstallationTimeInSeconds));
        }

        public override bool RequireReboot()
        {
            return requireReboot;
        }
    }
}
