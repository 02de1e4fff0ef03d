/*
 * Prepares an installed product for upgrade: it stops its services, backs up the install
 * directory, then deletes the Lighttpd, bin and OM folders, and undoes the earlier steps if a
 * later one fails. Prepare wraps DoPrepare and turns its result, or any exception, into Succeeded
 * and FriendlyError on the base class. DoPrepare runs strictly in order. Services stop before the
 * backup so their files are not held open, and the backup finishes before any folder is deleted so
 * RollBackGoodBackup has copies to restore. RollBackOM is a separate public entry that restores
 * bin, resets the services and puts back the stored product version.
 */
using System;
using System.Data.Sql;
using System.Data.SqlClient;
using System.IO;
using System.Transactions;
using System.Threading;

using System.Web;
using Microsoft.Win32;
using System.Diagnostics;
using LANRITOR.Common;
using LANRITOR.Setup;
using Midalin.MW.Install.Business;
using Midalin.MW.Install.Business.PreUpgrade;

namespace Midalin.MW.OMInstall.Business.PreUpgrade
{
    /// <summary>
    /// Upgrade preparation step built on PrepareBase, which supplies InstallRootDir, BackupDir,
    /// ProductVersionBeforeUpgrade and the rollback helpers used here.
    /// </summary>
    public class PrepareUpgradeOM : PrepareBase
    {
        private bool IsManualUpgrade;
        public PrepareUpgradeOM(ProductInitial productInitial, string productVersionBeforeUpgrade, string installRootDir,
            bool isManualUpgrade = false)
            : base(productInitial, productVersionBeforeUpgrade, installRootDir)
        {
            IsManualUpgrade = isManualUpgrade;
        }

        /// <summary>
        /// Never lets an exception escape. A throw anywhere in DoPrepare marks the step failed,
        /// puts a short message in FriendlyError for display and logs the full stack trace as
        /// fatal.
        /// </summary>
        public override void Prepare()
        {
            try
            {
                base.Succeeded = DoPrepare();
            }
            catch (Exception ex)
            {
                base.Succeeded = false;

                base.FriendlyError = "Failed to prepare upgrade. Error: " + ex.Message;
                SetupLog.Fatal(string.Format("Upgrade prepare failed with Exception: {0}", ex.ToString()));
            }
        }


        /// <summary>
        /// Returns false at the first step that cannot be completed, after undoing only what
        /// earlier steps changed. Returns true when every service is stopped, the backup exists and
        /// all three folders are gone.
        /// </summary>
        private bool DoPrepare()
        {
            bool ret = true;            
            string stopException = "";

            //Backup onsite manager files and data
            ret = SetupHelper.StopService("OMNetworkService", out stopException);
            // A failed graceful stop is not fatal yet; the process kill is tried as a fallback,
            // and the method aborts only if both fail.
            if (! ret)
            {
                ret = DMInstall.LaunchTaskKill("OMNetworkService", null);
            }
            // Only OMNetworkService has been touched at this point, so it is the only service
            // rolled back.
            if (!ret)
            {
                //Failed stopping an essential service, it may be in a busy state 
                //(i.e. upgrade started, then had to manually close apache or Onsite because it was hung, service is "Starting")
                //Set any stopped services back to automatic startup, since upgrade has failed.
                RollBackService("OMNetworkService");
                
                SetupLog.Warn("An unexpected error has occurred while trying to stop service OMNetworkService." + Environment.NewLine +
                    "The upgrade process can not proceed while this service is running. All changes have been rolled back." + Environment.NewLine +
                    "Exception: " + stopException);
                return ret;
            }

            //Stop expert system
            string expertSys = "mwexpertsystem";
            // Clears the service's failure actions before the stop and kill below, because Windows
            // service failure actions can restart a service that ends abnormally.
            SetupHelper.RemoveServiceFailureActionsUsingSC(expertSys);
            ret = SetupHelper.StopService(expertSys, out stopException);
            if (!ret)
            {
                // Unlike the other kill calls, which pass null, this one passes an array of two
                // executable names.
                ret = DMInstall.LaunchTaskKill(expertSys, new string[] { "MWInstallManager.exe", "OMHotfix.exe" } );
            }
            // Both services stopped so far are rolled back, in the order they were stopped.
            if (!ret)
            {
                //Failed stopping an essential service, it may be in a busy state 
                //(i.e. upgrade started, then had to manually close apache or Onsite because it was hung, service is "Starting")
                //Set any stopped services back to automatic startup, since upgrade has failed.
                RollBackService("OMNetworkService");
                RollBackService(expertSys);

                SetupLog.Warn("An unexpected error has occurred while trying to stop service mwexpertsystem." + Environment.NewLine +
                    "The upgrade process can not proceed while this service is running. All changes have been rolled back." + Environment.NewLine +
                    "Exception: " + stopException);
                return ret;
            }

            // The helper service is optional and is skipped when it is not installed. Later
            // failure paths still call RollBackService for it either way.
            if (SetupHelper.DoesWindowServiceExist("MWExpertSystemHelper") )
            {
                //Stop MW Expert System Helper
                ret = SetupHelper.StopService("MWExpertSystemHelper", out stopException);
                if (!ret)
                {
                    ret = DMInstall.LaunchTaskKill("MWExpertSystemHelper", null);
                }
                if (!ret)
                {
                    //Failed stopping an essential service, it may be in a busy state 
                    //(i.e. upgrade started, then had to manually close apache or Onsite because it was hung, service is "Starting")
                    //Set any stopped services back to automatic startup, since upgrade has failed.
                    RollBackService("OMNetworkService");
                    RollBackService(expertSys);
                    RollBackService("MWExpertSystemHelper");

                    SetupLog.Warn("An unexpected error has occurred while trying to stop service mwexpertsystem." + Environment.NewLine +
                        "The upgrade process can not proceed while this service is running. All changes have been rolled back." + Environment.NewLine +
                        "Exception: " + stopException);
                    return ret;
                }
            }
            // The result of this kill is ignored, so the upgrade continues whether or not the
            // process exits.
            if (Process.GetProcessesByName("ConfigureOnsiteManager").Length > 0)
            {
                DMInstall.LaunchTaskKill("ConfigureOnsiteManager", null);
            }

            //Backup

            SetupLog.Info("Cleaning up OM old backup directory...");
            // Old backups are cleared first so BackupDir receives only the copy made below.
            DeleteOldBackupFolders();
            SetupLog.Info("Backing up application directory to " + BackupDir);
            // stopException is reused here to carry the backup error text into the log message.
            ret = BackupApplication(InstallRootDir, BackupDir, out stopException);               
            if (!ret)
            {
                // No application folder has been deleted yet, so removing the partial backup and
                // resetting the services undoes everything done so far.
                RollBackBackup_CleanBackupFolder(BackupDir);

                RollBackService("OMNetworkService");
                RollBackService(expertSys);
                RollBackService("MWExpertSystemHelper");

                SetupLog.Warn("An unexpected error has occurred while trying to prepare the application directory." + Environment.NewLine +
                    "This is probably due to another process accessing files within the Contoso Systems directory. All changes have been rolled back." + Environment.NewLine +
                    "Exception: " + stopException);
                return ret;
            }

            // DeleteLighttpdFolder does its own rollback and logging on failure, so this caller
            // only has to stop.
            ret = DeleteLighttpdFolder(out stopException);
            if (!ret)
            {
                return ret;
            }

            string strErr = "";

            SetupLog.Info("Deleting Onsite Manager bin directory...");
            // If the whole-folder delete fails, the fallback below deletes files one by one, then
            // kills child processes and tries once more.
            ret = DeleteApplicationFolder(Path.Combine(InstallRootDir, "bin"), out strErr);
            if (!ret)
            {
                bool ret1 = true;
                DirectoryInfo binFoler = new DirectoryInfo(Path.Combine(InstallRootDir, "bin"));
                // GetFiles lists only top-level files, and the loop stops at the first file that
                // cannot be deleted. If every file deletes, ret1 stays true and no second folder
                // delete is attempted.
                foreach (FileInfo fileInfo in binFoler.GetFiles())
                {
                    try
                    {
                        File.Delete(fileInfo.FullName);
                        SetupLog.Info("Deleted " + fileInfo.FullName);
                    }
                    catch (Exception ex)
                    {
                        SetupLog.Fatal("Failed to delete " + fileInfo.FullName + Environment.NewLine + ex.ToString());
                        ret1 = false;
                        break;
                    }
                }
                // Retries once after stopping the child processes and waiting 5000 ms, or 5
                // seconds, for them to release their file locks.
                if (!ret1)
                {
                    //Kill processes launched by OM to free up locks on files within the bin directory. Then try to delete again.
                    Midalin.MW.Install.Business.OMInstall.CleanUpChildProcessesLaunchedByOM();
                    System.Threading.Thread.Sleep(5000);  //wait for shutdown
                    ret1 = DeleteApplicationFolder(Path.Combine(InstallRootDir, "bin"), out strErr);
                }
                // Lighttpd is restored as well as bin because it was deleted in the earlier step;
                // OM has not been touched yet, so it is left alone.
                if (!ret1)
                {
                    //Fail the update
                    RollBackGoodBackup(Path.Combine(BackupDir, "Lighttpd"), Path.Combine(InstallRootDir, "Lighttpd"), out strErr);
                    RollBackGoodBackup(Path.Combine(BackupDir, "bin"), Path.Combine(InstallRootDir, "bin"), out strErr);

                    RollBackService("OMNetworkService");
                    RollBackService(expertSys);
                    RollBackService("MWExpertSystemHelper");

                    SetupLog.Warn("An unexpected error has occurred while trying to prepare the application directory." + Environment.NewLine +
                        "This is probably due to another process accessing files within the Contoso Systems directory. All changes have been rolled back." + Environment.NewLine +
                        "Exception: " + strErr);
                    return ret;
                }
            }

            SetupLog.Info("Deleting Onsite Manager OM directory...");
            ret = DeleteApplicationFolder(Path.Combine(InstallRootDir, "OM"), out strErr);
            if (!ret)
            {
                //need to do additional restoration, since we can modify files in the bin folder
                // Lighttpd and bin are restored here, before OM, because by this point both
                // folders have already been deleted.
                RollBackGoodBackup(Path.Combine(BackupDir, "Lighttpd"), Path.Combine(InstallRootDir, "Lighttpd"), out strErr);
                RollBackGoodBackup(Path.Combine(BackupDir, "bin"), Path.Combine(InstallRootDir, "bin"), out strErr);
                // OM is restored last, after the two folders deleted before it.
                RollBackGoodBackup(Path.Combine(BackupDir, "OM"), Path.Combine(InstallRootDir, "OM"), out strErr);

                RollBackService("OMNetworkService");
                RollBackService(expertSys);
                RollBackService("MWExpertSystemHelper");

                SetupLog.Warn("An unexpected error has occurred while trying to prepare the application directory." + Environment.NewLine +
                    "This is probably due to another process accessing files within the Contoso Systems directory. All changes have been rolled back." + Environment.NewLine +
                    "Exception: " + strErr);
                return ret;
            }

            // The flag is written only after all three folders have been deleted, so a failed
            // preparation never sets it.
            SetOMUpgradeIsLaunchedByMWInstallManager();

            // Runs last, after the flag is written; its result is not checked.
            DeleteObsoleteSetupLogFiles();

            return ret;
        }

        /// <summary>
        /// Follows the same delete, per-file delete, kill-and-retry pattern as the bin folder. On
        /// final failure it restores Lighttpd and resets all three services before returning false.
        /// </summary>
        private bool DeleteLighttpdFolder(out string outError)
        {
            outError = "";
            SetupLog.Info("Deleting Onsite Manager Lighttpd directory...");
            bool ret = DeleteApplicationFolder(Path.Combine(InstallRootDir, "Lighttpd"), out outError);
            if (!ret)
            {
                bool ret1 = true;
                DirectoryInfo binFoler = new DirectoryInfo(Path.Combine(InstallRootDir, "Lighttpd"));
                foreach (FileInfo fileInfo in binFoler.GetFiles())
                {
                    try
                    {
                        File.Delete(fileInfo.FullName);
                        SetupLog.Info("Deleted " + fileInfo.FullName);
                    }
                    catch (Exception ex)
                    {
                        SetupLog.Fatal("Failed to delete " + fileInfo.FullName + Environment.NewLine + ex.ToString());
                        ret1 = false;
                        break;
                    }
                }
                if (!ret1)
                {
                    //Kill processes launched by OM to free up locks on files within the bin directory. Then try to delete again.
                    Midalin.MW.Install.Business.OMInstall.CleanUpChildProcessesLaunchedByOM();
                    System.Threading.Thread.Sleep(5000);  //wait for shutdown
                    ret1 = DeleteApplicationFolder(Path.Combine(InstallRootDir, "Lighttpd"), out outError);
                }
                if (!ret1)
                {
                    //Fail the update
                    RollBackGoodBackup(Path.Combine(BackupDir, "Lighttpd"), Path.Combine(InstallRootDir, "Lighttpd"), out outError);

                    RollBackService("OMNetworkService");
                    RollBackService("mwexpertsystem");
                    RollBackService("MWExpertSystemHelper");

                    SetupLog.Warn("An unexpected error has occurred while trying to prepare the application directory Lighttpd." + Environment.NewLine +
                        "This is probably due to another process accessing files within the Contoso Systems directory. All changes have been rolled back." + Environment.NewLine +
                        "Exception: " + outError);
                    return ret;
                }
                // Example: the folder delete fails, but every top-level file then deletes. ret1
                // stays true, so ret becomes true and preparation continues.
                ret = ret1;
            }
            return ret;
        }

        /// <summary>
        /// Opens the install key writable and sets a string flag. A missing key or any exception is
        /// only logged as a warning, so this never fails the upgrade.
        /// </summary>
        private void SetOMUpgradeIsLaunchedByMWInstallManager()
        {
            string item = "";
            try
            {
                item = "SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager\\Install";
                // The key path is passed through Utils.RegistryRedirectionFor64bitMode before it
                // is opened under HKEY_LOCAL_MACHINE.
                using (RegistryKey inst = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(item), true))
                {
                    if (inst != null)
                    {
                        inst.SetValue("OMUpgradeIsLaunchedByMWInstallManager", "true");
                    }
                    else
                    {
                        SetupLog.Warn("Failed to find key " + item);
                    }
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn("SetOMUpgradeIsLaunchedByMWInstallManager() exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Compares the stored product version with ProductVersionBeforeUpgrade and writes it back
        /// only when they differ. new Version throws if the stored value is null or not a version
        /// string, and nothing here catches that.
        /// </summary>
        private void RollBackProductVersion()
        {
            Version previousOMVersion = new Version(LANRITOR.Common.Utils.ReadRegistryValue("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager\\Install", "MWProductVersion"));
            if (!previousOMVersion.Equals(ProductVersionBeforeUpgrade))
            {
                LANRITOR.Common.Utils.WriteRegistryValue("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager\\Install", "MWProductVersion",
                    ProductVersionBeforeUpgrade.ToString());
            }
        }

        /// <summary>
        /// Restores only the bin folder from backup, then resets the three services and the stored
        /// product version. Returns false when the restore reported an error, but the service and
        /// version steps still run.
        /// </summary>
        public bool RollBackOM(out string strOutError)
        {
            bool ret = true;
            strOutError = "";
            
            RollBackGoodBackup(Path.Combine(BackupDir, "bin"), Path.Combine(InstallRootDir, "bin"), out strOutError);
            // An empty error string means the bin restore succeeded; any text counts as failure.
            if (strOutError.Length > 0)
            {
                ret = false;
            }

            RollBackService("MWExpertSystem");
            RollBackService("MWExpertSystemHelper");
            RollBackService("OMNetworkService");

            // Runs after the services are reset, and can throw if the stored version string cannot
            // be parsed.
            RollBackProductVersion();
            return ret;
        }

    }
}
