using System;
using System.IO;
using LANRITOR.Common;
using LANRITOR.Setup;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.Hotfix;

namespace MWInstallManager.DMInstaller
{
    /// <summary>
    /// A hotfix package is this program (of the hotfix version) beside a PatchedDll and a
    /// PatchedOtherFile folder. The hotfix applies to an installed product of the same major, minor
    /// and build with an older revision: with the product's services stopped, the patched dlls go
    /// into its bin folder and the other files where PatchedOtherFile.xml says (the replaced files
    /// backed up under HotFixBackup\&lt;installed version&gt;), then the hotfix version is recorded as
    /// the product version and the services are started again. A package without patched files
    /// applies nothing and succeeds. The outcome is logged with its EOMHotfixExitCode.
    /// </summary>
    public class HandleDMHotfix : MWHotfix
    {
        private readonly string[] _services;

        public HandleDMHotfix() : this("Managed Workplace Device Manager", CommonConst.SerivceNameMWExpertSystem)
        {
        }

        protected HandleDMHotfix(string productName, params string[] services)
            : base(productName, AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Utils.GetOMInstallPath())
        {
            _services = services;
        }

        public override Version GetMWProductVersion()
        {
            return Utils.GetInstalledOMProductVersion();
        }

        public static bool InstallHotfix()
        {
            return new HandleDMHotfix().Install();
        }

        protected bool Install()
        {
            EOMHotfixExitCode exitCode;
            try
            {
                exitCode = Apply();
            }
            catch (Exception ex)
            {
                HotfixError = ex.ToString();
                exitCode = EOMHotfixExitCode.UnexpectedError;
            }

            HotfixResult = exitCode == EOMHotfixExitCode.Succeeded;
            if (HotfixResult)
            {
                SetupLog.Info(HotfixTitle + " finished.");
            }
            else
            {
                SetupLog.Fatal(string.Format("{0} failed with exit code {1} ({2}). {3}", HotfixTitle, (int)exitCode, exitCode, HotfixError));
            }
            return HotfixResult;
        }

        private EOMHotfixExitCode Apply()
        {
            if (!NeedToFixFile())
            {
                SetupLog.Info(HotfixTitle + ": the package holds no patched files, nothing to apply.");
                return EOMHotfixExitCode.Succeeded;
            }

            Version installedVersion = GetMWProductVersion();
            if (installedVersion == null || !IsSupportedHotfix)
            {
                HotfixError = "The installed version " + installedVersion + " is not a supported target of " + HotfixTitle + ".";
                return EOMHotfixExitCode.NotSupportedTargetVersion;
            }

            string error;
            foreach (string service in _services)
            {
                if (!SetupHelper.StopService(service, out error))
                {
                    HotfixError = error;
                    return service == CommonConst.SerivceNameOMNetworkService ? EOMHotfixExitCode.FailedToStopOMNetworkService : EOMHotfixExitCode.FailedToStopMWExpertSystemService;
                }
            }

            if (!PatchDlls(installedVersion) || !UpdateOtherFile())
            {
                return EOMHotfixExitCode.FailedToPatchDll;
            }

            SetupHelper.SaveOMProductVersionToRegistry();
            SetupLog.Info("Product version is now " + CurrentHotfixVersion);

            foreach (string service in _services)
            {
                if (!SetupHelper.StartService(service, out error))
                {
                    HotfixError = error;
                    return service == CommonConst.SerivceNameOMNetworkService ? EOMHotfixExitCode.FailedToStartOMNetworkService : EOMHotfixExitCode.FailedToStartMWExpertSystemService;
                }
            }
            return EOMHotfixExitCode.Succeeded;
        }

        /// <summary>
        /// Copies PatchedDll\* over the files in the install's bin folder; a replaced file is backed
        /// up once under HotFixBackup\&lt;installed version&gt;\PatchedDll.
        /// </summary>
        private bool PatchDlls(Version installedVersion)
        {
            string source = Path.Combine(HotfixCurrentDir, HotfixConst.PatchedDllFolder);
            if (!Directory.Exists(source))
            {
                return true;
            }

            string bin = Path.Combine(MWInstallPath, "bin");
            string backup = Path.Combine(Path.Combine(Path.Combine(MWInstallPath, HotfixConst.HotfixBackupFolder), installedVersion.ToString()), HotfixConst.PatchedDllFolder);
            Directory.CreateDirectory(backup);
            try
            {
                foreach (string file in Directory.GetFiles(source))
                {
                    string target = Path.Combine(bin, Path.GetFileName(file));
                    string backupFile = Path.Combine(backup, Path.GetFileName(file));
                    if (File.Exists(target) && !File.Exists(backupFile))
                    {
                        File.Copy(target, backupFile);
                    }
                    File.Copy(file, target, true);
                    SetupLog.Info("Deployed file " + target);
                }
                return true;
            }
            catch (Exception ex)
            {
                HotfixError = ex.Message;
                SetupLog.Fatal("Failed to patch the dlls: " + ex.ToString());
                return false;
            }
        }
    }
}
