using System;
using LANRITOR.Common;
using LANRITOR.Setup;
using Microsoft.Win32;

namespace MWInstallManager
{
    /// <summary>
    /// The state MWInstallLauncher leaves around a reboot of the Device Manager install: its
    /// reboot-pending value, which the launcher's service deletes when it starts after the reboot,
    /// and the Run value that shows the manual install's result after the reboot.
    /// </summary>
    public static class MWInstallLauncher
    {
        private const string RegPathOMInstall = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";
        private const string RunPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// True while the reboot the .NET Framework install asked for has not happened yet.
        /// </summary>
        public static bool IsRebootPendingFromDotNetInstallation()
        {
            bool pending = !string.IsNullOrEmpty(Utils.ReadRegistryValue(RegPathOMInstall, MWInstallLauncherHelper.MWInstallLauncher_RebootPending_Key));
            SetupLog.Info("IsRebootPendingFromDotNetInstallation: " + pending);
            return pending;
        }

        public static void DeleteeRunKeyForShowDmManualInstallResultAfterReboot()
        {
            try
            {
                using (RegistryKey run = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(RunPath), true))
                {
                    if (run != null && run.GetValue(MWInstallManagerArg.DMManualInstallResultAfterReboot) != null)
                    {
                        run.DeleteValue(MWInstallManagerArg.DMManualInstallResultAfterReboot);
                        SetupLog.Info("Deleted the run key " + MWInstallManagerArg.DMManualInstallResultAfterReboot);
                    }
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn("DeleteeRunKeyForShowDmManualInstallResultAfterReboot() exception: " + ex.ToString());
            }
        }
    }
}
