/*
 * Removes two installed components by launching msiexec with quiet uninstall arguments and a log
 * file in the setup log directory, then checking whether each component is still present. Both
 * methods report through a bool return and an out friendly message that stays empty on success.
 * Exceptions are caught, logged as fatal and turned into a generic message. UninstallDM looks up
 * its product code in the registry, while UninstallMWInstallLauncher uses a fixed product code and
 * first clears its start-up registry values.
 */
using System;
using System.Diagnostics;
using LANRITOR.Setup;
using LANRITOR.Common;
using System.IO;
using System.ServiceProcess;
using LANRITOR.DataAccess.Sql;
using Midalin.MW.Install.Business;
using System.Management;

namespace MWInstallManager
{
    class Uninstall
    {
        public static bool UninstallDM(out string strOutFriendlyError)
        {
			strOutFriendlyError = "";
            bool bOK = false;

            try
            {
                // The product code is read from the Install key, with the path adjusted by
                // RegistryRedirectionFor64bitMode. Without it msiexec has nothing to target, so
                // the method stops early with a message asking for a manual uninstall.
                string productcode = Utils.ReadRegistryValue(Utils.RegistryRedirectionFor64bitMode("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager\\Install"), "ProductCode");
                if (String.IsNullOrEmpty(productcode))
                {
                    strOutFriendlyError = "Could not uninstall  Managed Workplace Device Manager because the product code could not be found. Please uninstall it manually";
                    return false;
                }

                using (Process p = new Process())
                {
                    string strLogfile = SetupLog.GetLanritorSetupLogFileDir();
                    strLogfile = Path.Combine(strLogfile, "DMSilentUninstall.txt");
                    p.StartInfo.FileName = "msiexec";
                    // /x uninstalls the product, /q suppresses all UI and /log writes the log to
                    // the quoted path; the quotes keep a log directory that contains spaces
                    // intact.
                    p.StartInfo.Arguments = string.Format(" /x {0} /q /log \"{1}\"", productcode, strLogfile);
                    
                    p.Start();
                    SetupLog.Info("Launched msiexe.exe to uninstall Managed Workplace Device Manager");

                    //wait for 5 minutes for uninstall to complete
                    p.WaitForExit(300000);
                }

                // If the wait times out, disposing the Process does not stop msiexec, so success
                // is judged only by whether IsThisOMInstalled still reports the product.
                if (SetupHelper.IsThisOMInstalled())
                {
                    strOutFriendlyError = "Could not uninstall Managed Workplace Device Manager";
                    return false;
                }

                bOK = true;
            }
            catch (Exception ex)
            {
				strOutFriendlyError = "Exception occurred while uninstalling Managed Workplace Device Manager";
                SetupLog.Fatal("UninstallDM() exception: " + ex.ToString());
            }

            return bOK;
        }

        /*
         * Uninstall MWInstallLauncher to upgrade
         */
        public static bool UninstallMWInstallLauncher(out string strOutFriendlyError)
        {
            strOutFriendlyError = "";
            bool bOK = false;
            // uninstall MWInstallLauncher
            try
            {
                SetupLog.Info("Uninstalling MWInstallLauncher...");

                Microsoft.Win32.RegistryKey key;

                // The key is opened writable (second argument true) so the values below can be
                // deleted; a missing key gives null and the deletions are skipped.
                key = (Microsoft.Win32.Registry.LocalMachine).OpenSubKey(Utils.RegistryRedirectionFor64bitMode("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager\\Install"),true);
                if (key != null)
                {
                    // DeleteValue throws when a value is absent, so one missing value skips the
                    // deletions after it; this is only logged as a warning and the uninstall
                    // continues.
                    try
                    {
                        key.DeleteValue("MWInstallLauncher_OnStart_Exe_Dir");
                        key.DeleteValue("MWInstallLauncher_OnStart_Exe_FileName");
                        key.DeleteValue("MWInstallLauncher_OnStart_Exe_Argument");
                    }
                    catch (Exception ex)
                    {
                        SetupLog.Warn("UninstallMWInstallLauncher() - Failed to delete MWInstallLauncherOnStart values" + ex.ToString());
                    }
                    key.Close();
                }

                string strProductCode = "{1927C67C-242D-4929-AFD4-658FDD1809E4}";
                Process p = new Process();

                string strLogfile = SetupLog.GetLanritorSetupLogFileDir();
                strLogfile = Path.Combine(strLogfile, "MWInstallLauncherUninstall.txt");
                string strArg = " /x " + strProductCode + " /q /log \"" + strLogfile + "\"";
                 
                // msiexec.exe gets the same quiet-uninstall-and-log arguments as in UninstallDM.
                // The service check that follows decides the result.
                SetupHelper.StartHiddenPocess("msiexec.exe", strArg, "");

                //Check if MWInstallLauncher is installed
                if (SetupHelper.DoesWindowServiceExist(CommonConst.SerivceNameMWInstallLauncher))
                {
                    strOutFriendlyError = "Could not uninstall MWInstallLauncher";
                    return false;
                }

                bOK = true;
            }
            catch (Exception ex)
            {
                // Unlike UninstallDM, this message includes the exception text.
                strOutFriendlyError = "Exception occurred while uninstalling MWInstallLauncher - " + ex.Message;
                SetupLog.Fatal("UninstallMWInstallLauncher() exception: " + ex.ToString());
            }

            return bOK;
        }
    }
}
