using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;
using System;
using System.Diagnostics;
using System.IO;
using System.Resources;

namespace Midalin.MW.Install.Business.Component
{
    /// <summary>
    /// Base of the install components (the prerequisites and the products the setup installs). The
    /// preference XML holds the choices of the install (auto-install, folders, accounts), the support
    /// XML each product's download URLs, disk space and install time. Both sit beside the running setup;
    /// a component's package goes under its Package\Dependency folder and is downloaded from the
    /// support XML's URL root when it is not there.
    /// </summary>
    public abstract class MWComponent
    {
        private const string PreferenceXmlFileName = "InstallPreference.xml";
        private const string SupportXmlFileName = "InstallSupport.xml";

        public MWComponent(InstallPreferenceXmlProvider preferenceProvider, InstallSupportXmlProvider supportProvider)
        {
            PreferenceProvider = preferenceProvider;
            SupportProvider = supportProvider;
            SilentInstall = true;
        }

        #region factories
        public static InstallPreferenceXmlProvider CreatePreferenceProvider()
        {
            string xmlPath = Path.Combine(SetupHelper.GetCurrentDir(), PreferenceXmlFileName);
            return new InstallPreferenceXmlProvider(InstallPreferenceXmlProvider.GetOMInstallPreferenceXmlFromFileSystem(xmlPath));
        }

        public static InstallSupportXmlProvider CreateSupportProvider()
        {
            string xmlPath = Path.Combine(SetupHelper.GetCurrentDir(), SupportXmlFileName);
            return new InstallSupportXmlProvider(InstallSupportXmlProvider.GetInstallSupportXmlFromFileSystem(xmlPath));
        }
        #endregion

        #region component steps
        public abstract void Install(Process installProcess);
        public abstract bool IsInstallOK();
        public abstract bool Configure();
        public abstract bool Download();
        public abstract string GetLastError();
        public abstract string GetProductName();
        public abstract string GetDestinationFolder();
        public abstract string GetRequiredDiskSpace();
        public abstract int GetRequiredTimeInSeconds();
        public abstract bool RequireReboot();
        #endregion

        protected InstallPreferenceXmlProvider PreferenceProvider { get; private set; }
        protected InstallSupportXmlProvider SupportProvider { get; private set; }

        /// <summary>
        /// False shows the installer's own progress window (a manual install); true runs it quietly.
        /// </summary>
        public bool SilentInstall { get; set; }

        /// <summary>
        /// Set when the user cancelled the installer (Windows Installer's 1602).
        /// </summary>
        public bool IsInstallCanceled { get; protected set; }

        public static bool Is64BitOperatingSystem()
        {
            return Environment.Is64BitOperatingSystem;
        }

        public virtual ResourceManager GetInstallResourceManager()
        {
            return Resource.ResourceManager;
        }

        protected string CurrentDir
        {
            get { return SetupHelper.GetCurrentDir(); }
        }

        protected string PackageRoot
        {
            get { return Path.Combine(CurrentDir, "Package", "Dependency"); }
        }

        /// <summary>
        /// Creates the folder a package file goes into.
        /// </summary>
        protected void CreatePath(string packageFilePath)
        {
            string folder = Path.GetDirectoryName(packageFilePath);
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        /// <summary>
        /// A package already in place (shipped with the setup or downloaded before) is used as it is;
        /// else it is downloaded from downloadUrl, which is absolute or relative to the support XML's
        /// URL root.
        /// </summary>
        protected bool DownloadPackage(string packageFilePath, string downloadUrl)
        {
            if (File.Exists(packageFilePath))
            {
                SetupLog.Info("Package already exists: " + packageFilePath);
                return true;
            }

            if (string.IsNullOrEmpty(downloadUrl))
            {
                SetupLog.Fatal("No download URL for " + packageFilePath);
                return false;
            }

            try
            {
                Uri url;
                if (!Uri.TryCreate(downloadUrl, UriKind.Absolute, out url))
                {
                    url = new Uri(new Uri(SupportProvider.DownloadUrlRoot), downloadUrl);
                }

                SetupLog.Info(string.Format("Downloading {0} to {1}", url, packageFilePath));
                CreatePath(packageFilePath);
                using (WebDownload client = new WebDownload(30 * 60 * 1000))
                {
                    client.DownloadFile(url, packageFilePath);
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("DownloadPackage() exception: " + ex.ToString());
                if (File.Exists(packageFilePath))
                {
                    File.Delete(packageFilePath);
                }
                return false;
            }

            return File.Exists(packageFilePath);
        }

        /// <summary>
        /// Runs an installer hidden and waits for it up to timeoutMinutes; returns its exit code, or
        /// null when it ran longer (the process is left running).
        /// </summary>
        protected int? LaunchInstaller(Process installProcess, string exePath, string arguments, int timeoutMinutes)
        {
            installProcess.StartInfo.FileName = exePath;
            installProcess.StartInfo.Arguments = arguments;
            installProcess.StartInfo.UseShellExecute = false;
            installProcess.StartInfo.CreateNoWindow = true;
            installProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            installProcess.Start();
            SetupLog.Info("Launched " + exePath + " " + arguments);

            if (!installProcess.WaitForExit((int)TimeSpan.FromMinutes(timeoutMinutes).TotalMilliseconds))
            {
                return null;
            }

            SetupLog.Info(string.Format("{0} installation ExitCode = {1}", GetProductName(), installProcess.ExitCode));
            return installProcess.ExitCode;
        }

        /// <summary>
        /// What an installer's exit code says: null (it ran past its time) and codes other than 0 are the
        /// error returned; 3010 and 1641 succeed and ask for a reboot.
        /// </summary>
        protected string InstallerError(int? exitCode, ref bool requireReboot)
        {
            if (exitCode == null)
            {
                return string.Format(GetInstallResourceManager().GetString("IDS_OMAbortedDueToTimeout"), GetProductName());
            }
            if (exitCode == 3010 || exitCode == 1641)
            {
                requireReboot = true;
            }
            else if (exitCode != 0)
            {
                return string.Format(GetInstallResourceManager().GetString("IDS_InstallationExitCode"), GetProductName(), exitCode);
            }
            return null;
        }
    }
}
