using System;
using System.IO;
using LANRITOR.Common;
using LANRITOR.Setup;
using Microsoft.Win32;

namespace MWInstallManager.RebootHandling
{
    /// <summary>
    /// An Onsite Manager upgrade that needs a reboot (GPMC) marks it with the MWInstallLauncher
    /// reboot-pending value and has Windows run "MWInstallManager.exe
    /// RemoveMWInstallLauncherRebootPending" once after the reboot, which takes the mark away.
    /// </summary>
    public static class OMUpgradeRebootHandling
    {
        private const string RegPathOMInstall = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";
        private const string RunOncePath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";

        public static int BeforeReboot()
        {
            try
            {
                Utils.WriteRegistryValue(RegPathOMInstall, MWInstallLauncherHelper.MWInstallLauncher_RebootPending_Key, "1");
                string exe = Path.Combine(Path.Combine(Utils.GetOMInstallPath(), "bin"), "MWInstallManager.exe");
                using (RegistryKey runOnce = Registry.LocalMachine.CreateSubKey(RunOncePath))
                {
                    runOnce.SetValue(MWInstallManagerArg.RemoveMWInstallLauncherRebootPending, string.Format("\"{0}\" {1}", exe, MWInstallManagerArg.RemoveMWInstallLauncherRebootPending));
                }
                SetupLog.Info("Marked the upgrade reboot pending until " + exe + " " + MWInstallManagerArg.RemoveMWInstallLauncherRebootPending + " runs after the reboot.");
                return 0;
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("BeforeReboot() exception: " + ex.ToString());
                return 1;
            }
        }

        /// <summary>
        /// Removes the reboot-pending mark; 0 also when there was none.
        /// </summary>
        public static int AfterReboot()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(RegPathOMInstall), true))
                {
                    if (key != null && key.GetValue(MWInstallLauncherHelper.MWInstallLauncher_RebootPending_Key) != null)
                    {
                        key.DeleteValue(MWInstallLauncherHelper.MWInstallLauncher_RebootPending_Key);
                        SetupLog.Info("Deleted registry entry " + MWInstallLauncherHelper.MWInstallLauncher_RebootPending_Key);
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("AfterReboot() exception: " + ex.ToString());
                return 1;
            }
        }
    }
}
