using LANRITOR.Common;
using LANRITOR.Setup;
using Midalin.MW.Install.Business;
using System;
using System.Configuration.Install;
using System.IO;

namespace MWInstallManager
{
    /// <summary>
    /// Installs the MWInstallLauncher service (MWSilentUpgrade.exe beside this program, with its
    /// ProjectInstaller) so that the Device Manager install resumes after the reboot that .NET
    /// asked for: on its next start the service runs this program with
    /// MWInstallLauncherDMNewInstall. Uninstall.UninstallMWInstallLauncher removes it again.
    /// </summary>
    public static class MWInstallLauncherUpgrade
    {
        const string OMInstallKey = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";

        /// <summary>
        /// True when the service exists afterwards.
        /// </summary>
        public static bool InstallMWInstalllauncher()
        {
            string strCurrentDir = SetupHelper.GetCurrentDir();
            Utils.WriteRegistryValue(OMInstallKey, MWInstallLauncherHelper.MWInstallLauncher_OnStart_Exe_Dir_Key, strCurrentDir);
            Utils.WriteRegistryValue(OMInstallKey, MWInstallLauncherHelper.MWInstallLauncher_OnStart_Exe_FileName_Key, "MWInstallManager.exe");
            Utils.WriteRegistryValue(OMInstallKey, MWInstallLauncherHelper.MWInstallLauncher_OnStart_Exe_Argument_Key, MWInstallManagerArg.MWInstallLauncherDMNewInstall);
            Utils.WriteRegistryValue(OMInstallKey, MWInstallLauncherHelper.MWInstallLauncher_RebootPending_Key, "true");

            string strServiceExe = Path.Combine(strCurrentDir, "MWSilentUpgrade.exe");
            try
            {
                SetupLog.Info("Installing " + CommonConst.SerivceNameMWInstallLauncher + " from " + strServiceExe);
                ManagedInstallerClass.InstallHelper(new[] { strServiceExe });
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("InstallMWInstalllauncher() exception: " + ex);
            }
            return SetupHelper.DoesWindowServiceExist(CommonConst.SerivceNameMWInstallLauncher);
        }
    }
}
