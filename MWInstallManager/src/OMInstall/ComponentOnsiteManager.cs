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
    /// Installs the Onsite Manager itself: its MSI, from the OMSetup package extracted beside the
    /// setup (downloaded when not there), with the same log and upgrade property as Install's MSI step.
    /// </summary>
    public class ComponentOnsiteManager : MWComponent
    {
        private bool requireReboot;
        private string productName = "Onsite Manager";

        public ComponentOnsiteManager(InstallPreferenceXmlProvider preferenceProvider, InstallSupportXmlProvider supportProvider)
            : base(preferenceProvider, supportProvider)
        {
        }

        public bool IsUpgrade { get; set; }

        /// <summary>
        /// An MWData database is there already (a migrated site); the MSI keeps it as on an upgrade.
        /// </summary>
        public bool MWDBExists { get; set; }

        private string MsiFilePath
        {
            get { return Path.Combine(Unzip.GetUnzipFolder(), OMPackageNameString.OM_Setup_MSI_Name); }
        }

        public override void Install(Process installProcess)
        {
            string log = Path.Combine(SetupLog.GetLanritorSetupLogFileDir(), "LANRITOR_OM_MSI" + VersioningControl.GetCurrentRunningAssemblyFileVersion() + ".log");
            string arguments = string.Format("/i \"{0}\" {1} /l* \"{2}\"", MsiFilePath, SilentInstall ? "/qn" : "/qb", log);
            string destination = GetDestinationFolder();
            if (!string.IsNullOrEmpty(destination))
            {
                arguments += string.Format(" INSTALLDIR=\"{0}\"", destination);
            }
            if (IsUpgrade || MWDBExists)
            {
                arguments += " UPGRADEFROM62=true";
            }

            int? exitCode = LaunchInstaller(installProcess, "msiexec.exe", arguments, 30);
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
            return SetupHelper.IsOMInstalled();
        }

        /// <summary>
        /// The Onsite Manager is configured and registered after its install (ConfigureAndRegisterOM).
        /// </summary>
        public override bool Configure()
        {
            return true;
        }

        public override bool Download()
        {
            if (File.Exists(MsiFilePath))
            {
                return true;
            }

            string package = Path.Combine(CurrentDir, OMPackageNameString.OM_SecondaryFileName_7z);
            if (DownloadPackage(package, SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, EInstallSupportProductName.OM, EInstallSupportSettingName.DownloadUrlX64)))
            {
                Unzip.Unzip_7z(package, Unzip.GetUnzipFolder());
            }

            if (!File.Exists(MsiFilePath))
            {
                LastError = "Could not find " + MsiFilePath;
                SetupLog.Fatal(LastError);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Installs the Onsite Manager hotfix that goes with this setup.
        /// </summary>
        public void HandleHotfix()
        {
            HandleOMHotfix.InstallHotfix();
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
        /// Null (the MSI's default folder) when the preferences name none.
        /// </summary>
        public override string GetDestinationFolder()
        {
            string folder = PreferenceProvider.GetSettingValue(EComponentProductName.OM, EComponentSettingName.DestinationFolder);
            return string.IsNullOrEmpty(folder) ? null : folder;
        }

        public override string GetRequiredDiskSpace()
        {
            return SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, EInstallSupportProductName.OM, EInstallSupportSettingName.RequiredDiskSpaceInGB);
        }

        public override int GetRequiredTimeInSeconds()
        {
            return Convert.ToInt32(SupportProvider.GetSettingValue(EInstallSupportGroupName.OMGroup, EInstallSupportProductName.OM, EInstallSupportSettingName.InstallationTimeInSeconds));
        }

        public override bool RequireReboot()
        {
            return requireReboot;
        }
    }
}
