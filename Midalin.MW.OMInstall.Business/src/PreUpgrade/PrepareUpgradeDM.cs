/*
 * Prepares a Device Manager install for an upgrade. Prepare runs DoPrepare, which removes the
 * OMDesktop auto-run value, runs the WUA cleanup on older versions, stops the mwexpertsystem
 * service and kills related processes, backs up the install directory to BackupDir, empties the
 * bin folder, and copies MWData.sdf into a working file under the backup. Any failure after the
 * service is stopped calls RollBackService before returning false. Later in the upgrade, callers
 * use CopyBackMWDataSdfDatabase to put the upgraded database back, or RollBackOML to restore the
 * backed-up bin folder and the run key. BackupDir, InstallRootDir and ProductVersionBeforeUpgrade
 * come from PrepareBase.
 */
using System;
using System.Threading;
using System.IO;
using System.Diagnostics;

using Microsoft.Win32;

using Midalin.MW.Install.Business;
using Midalin.MW.OM.DataAccess;

using LANRITOR.Setup;
using LANRITOR.DataAccess;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Common;

using Midalin.MW.Install.Business.PreUpgrade;

namespace Midalin.MW.OMInstall.Business.PreUpgrade
{
    public class PrepareUpgradeDM : PrepareBase
    {
        #region Constants
        const string omDeskTopRunKey = "OMDesktop";
        #endregion

        #region Private declarations
        /// <summary>
        /// Cached working path of the database copy; see SdfFileUsedByUpgrade.
        /// </summary>
        private string sdfFileUsedByUpgrade;
        #endregion

        #region Private Members
        public string SdfFileUsedByUpgrade
        {
            get
            {
                // Built on the first read and then kept. For example, BackupDir "C:\bk" gives
                // "C:\bk\bin\MWData_upgraded.sdf". A later change to BackupDir does not change the
                // cached value.
                if (string.IsNullOrEmpty(sdfFileUsedByUpgrade))
                {
                    sdfFileUsedByUpgrade = Path.Combine(BackupDir, "bin");
                    sdfFileUsedByUpgrade = Path.Combine(sdfFileUsedByUpgrade, "MWData_upgraded.sdf");
                }


                return sdfFileUsedByUpgrade;
            }
        }

        #endregion

        #region Constructors
        public PrepareUpgradeDM(ProductInitial productInitial, string productVersionBeforeUpgrade, string installRootDir)
            : base(productInitial, productVersionBeforeUpgrade, installRootDir)
        {
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Never throws. An exception from DoPrepare sets Succeeded to false, puts the short
        /// message in FriendlyError and writes the full exception to the log.
        /// </summary>
        public override void Prepare()
        {
            try
            {
                Succeeded = DoPrepare();
            }
            catch (Exception ex)
            {
                Succeeded = false;
                FriendlyError = "Failed to prepare upgrade. Error: " + ex.Message;
                SetupLog.Fatal(string.Format("Upgrade prepare failed with Exception: {0}", ex.ToString()));
            }
            return;
        }

        /// <summary>
        /// DM has higher priority to stop service than other products.
        /// </summary>
        /// <returns></returns>
        private bool DoPrepare()
        {
            // The steps must run in this order. The sdf copy at the end reads from the backup, so
            // BackupApplication has to succeed first.
            bool bRtn = true;
            string strException = "";
            // 9.1 DM upgrade fails
            //Delete the run OM Desktop registry value HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Run\OMDesktop
            RemoveOMDesktopRunKey();

            DeleteWUASettings();

            const string serviceName = "mwexpertsystem";
            SetupHelper.RemoveServiceFailureActionsUsingSC(serviceName);//make sure that SC.exe can stop the service successfully.
            if (ProductVersionBeforeUpgrade > (new Version("8.3.0.0")) && ProductVersionBeforeUpgrade < (new Version("9.0.0.0")))//SC.exe does not handle OM 8.3.x very well before it is handled properly
            {
                SetupHelper.SetServiceStartTypeToMaual(serviceName);
                SetupHelper.StopServiceUsingSC(serviceName); //this will definitely try to stop the service.
                Thread.Sleep(10000);
                SetupHelper.StopServiceUsingSC(serviceName);//This putting another try
                // Success is judged by the absence of a process with the service's name, not by
                // any result from sc.exe.
                Process[] processArray = System.Diagnostics.Process.GetProcessesByName(serviceName);
                if (processArray == null || processArray.Length < 1)//service is gone, indicates that the sc.exe successfully stoped the service
                {
                    bRtn = true;
                }
                else
                {
                    SetupLog.Info(string.Format("sc.exe could not stop {0}.", serviceName));
                    bRtn = false;
                }
            }
            else
            {
                // strException is set only here and by the backup and delete steps. Fatal messages
                // that follow the sc.exe branch therefore carry an empty exception text.
                bRtn = SetupHelper.StopService(serviceName, out strException); //try normal stop service method;
            }

            if (!bRtn)
            {
                // Falls back to killing the service process along with the two listed executables.
                // Its result replaces bRtn, and the 10-second wait runs whether or not it
                // succeeded.
                bRtn = DMInstall.LaunchTaskKill(serviceName, new string[] { "MWInstallManager.exe", "OMHotfix.exe" });
                Thread.Sleep(10000);
            }

            if (!bRtn)
            {
                RollBackService(serviceName);
                SetupLog.Fatal("An unexpected error has occurred while trying to stop service " + serviceName + "." + Environment.NewLine + "The upgrade process can not proceed while this service is running. All changes have been rolled back." + Environment.NewLine + "Exception: " + strException);
                return bRtn;
            }

            const string desktopName = "OMDesktop.exe";
            bRtn = DMInstall.LaunchTaskKill(desktopName, null);
            if (!bRtn)
            {
                RollBackService(serviceName);
                SetupLog.Fatal("An unexpected error has occurred while trying to shutdown MWDesktop.exe." + Environment.NewLine + "The upgrade process can not proceed while this process is running. All changes have been rolled back." + Environment.NewLine + "Exception: " + strException);
                return bRtn;
            }

            if (ProductVersionBeforeUpgrade < (new Version("10.3.0.0"))) //In 10.3 this additional application is no longer used.
            {
                const string DMPatchToggler = "DMPatchToggler.exe";
                bRtn = DMInstall.LaunchTaskKill(DMPatchToggler, null);
                if (!bRtn)
                {
                    RollBackService(serviceName);
                    SetupLog.Fatal("An unexpected error has occurred while trying to shutdown DMPatchToggler.exe." + Environment.NewLine + "The upgrade process can not proceed while this process is running. All changes have been rolled back." + Environment.NewLine + "Exception: " + strException);
                    return bRtn;
                }
            }

            SetupLog.Info("Cleaning up DM old backup directory...");
            // Old backups are cleared before the new backup is written into BackupDir.
            DeleteOldBackupFolders();

            SetupLog.Info("Backing up application directory to " + BackupDir);
            bRtn = BackupApplication(this.InstallRootDir, BackupDir, out strException);//and prepare to use the mwd from UpgradeDir
            if (!bRtn)
            {
                // A failed backup first removes the partial backup folder, then rolls back the
                // service.
                RollBackBackup_CleanBackupFolder(BackupDir);
                RollBackService(serviceName);
                SetupLog.Fatal("An unexpected error has occurred while trying to prepare the application directory." + Environment.NewLine + "This is probably due to another process accessing files within the Northwind Software directory. All changes have been rolled back." + Environment.NewLine + "Exception: " + strException);
                return bRtn;
            }


            SetupLog.Info("Deleting Onsite Manager bin directory...");
            bRtn = DeleteApplicationFolder(Path.Combine(this.InstallRootDir, "bin"), out strException);
            if (!bRtn)
            {
                // BRtn is separate from bRtn. bRtn stays false from the failed delete, but it is
                // overwritten at the sdf copy below. So a successful per-file delete, or a
                // successful retry after killing child processes, lets preparation continue.
                bool BRtn = true;
                DirectoryInfo binDir = new DirectoryInfo(Path.Combine(this.InstallRootDir, "bin"));
                // Only top-level files in bin are tried, and the loop stops at the first file that
                // cannot be deleted. Subdirectories are left alone.
                foreach (FileInfo fInfo in binDir.GetFiles())
                {
                    try
                    {
                        File.Delete(fInfo.FullName);
                        SetupLog.Fatal("Deleted " + fInfo.FullName);
                    }
                    catch (Exception ex1)
                    {
                        SetupLog.Fatal("Failed to delete " + fInfo.FullName + Environment.NewLine + ex1.ToString());
                        BRtn = false;
                        break;
                    }
                }

                if (!BRtn)
                {
                    // Child processes are killed and, after a 5-second wait, the whole-folder
                    // delete is retried once.
                    Midalin.MW.Install.Business.OMInstall.CleanUpChildProcessesLaunchedByOM();

                    Thread.Sleep(5000);//wait for kill process
                    BRtn = DeleteApplicationFolder(Path.Combine(this.InstallRootDir, "bin"), out strException);

                    if (!BRtn)
                    {
                        // Restores bin from the backup. The restore's result is not checked, and
                        // strException now holds the restore's error text.
                        RollBackGoodBackup(Path.Combine(BackupDir, "bin"), Path.Combine(this.InstallRootDir, "bin"), out strException);
                        //make sure files are good.
                        if ((!System.IO.File.Exists(Path.Combine(this.InstallRootDir, "bin\\MWData.sdf"))) || (!System.IO.File.Exists(Path.Combine(this.InstallRootDir, "bin\\MWExpertSystem.exe.config"))))
                        {
                            Thread.Sleep(10000);//wait for the system to release lock of those good files.
                        }
                        RollBackService(serviceName);
                        SetupLog.Fatal("An unexpected error has occurred while trying to prepare the application directory." + Environment.NewLine + "This is probably due to another process accessing files within the Northwind Software directory. All changes have been rolled back." + Environment.NewLine + "Exception: " + strException);
                        return bRtn;
                    }
                }
            }

            // The method's result is the sdf copy's result. The log-file cleanup after it does not
            // affect the return value.
            bRtn = BackupMWDataSdfDatabase(out strException);

            //delete obsolete Installation.log_*.html files in the the Setup Folder of the OML install path; Resource 134
            DeleteObsoleteSetupLogFiles();

            return bRtn;
        }

        private void DeleteWUASettings()
        {
            try
            {
                if (this.ProductVersionBeforeUpgrade > new Version("10.3.0.0"))
                {
                    return;
                }

                if (Utils.ReadRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install", "PMConfigured") == "1")
                {
                    //Started by the service using mwadmin context. This operation removes the WUA Server Tool as well as the WCF binding certificate.
                    SetupHelper.StartHiddenPocess("SC.exe", "control MWExpertSystem 206", "");
                    SetupLog.Info("Launched SC.exe control MWExpertSystem 206");

                    // The registry is read before waitLoop is checked, so the loop sleeps at most
                    // 60 times, about one minute, then gives up silently.
                    int waitLoop = 0;
                    while (Utils.ReadRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install", "PMConfigured") == "1" && waitLoop++ < 60)
                    {
                        Thread.Sleep(1000);
                        SetupLog.Info("Waiting for the exit of SC.ex console MWExpertSystem 206");
                    }
                }
                else
                {
                    SetupLog.Info("PMConfigured is not configured for this Device Manager.");
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("DeleteWUASettings() exception: " + ex.ToString());
            }

            return;
        }
        
        private void RemoveOMDesktopRunKey()
        {
            try
            {
                //Delete the run OM Desktop registry value HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Run\OMDesktop
                string strSubKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
                // Opens the writable Run key through the 64-bit redirection helper. The value is
                // deleted only if it exists, and any failure is only a warning.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(strSubKey), true);
                if (key != null)
                {
                    if (key.GetValue(omDeskTopRunKey) != null)
                    {
                        key.DeleteValue(omDeskTopRunKey);
                        SetupLog.Info("PrepareUpgradeDM: Removed OMDesktop run key.");
                    }
                    key.Close();
                }
                else
                {
                    SetupLog.Warn("PrepareUpgradeDM: Could not find Windows key " + strSubKey + ".");
                }
            }
            catch
            {
                SetupLog.Warn("PrepareUpgradeDM: Failed to remove OMDesktop run key.");
            }
        }

        public void AddOMDesktopRunKey()
        {
            try
            {
                //Add back the run OM Desktop registry value HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Run\OMDesktop
                string strSubKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
                RegistryKey key = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(strSubKey), true);
                if (key != null)
                {
                    // Adds the value only when it is missing, so repeated calls do not overwrite
                    // it. An install path of "C:\OM" gives "\"C:\OM\bin\OMDesktop.exe\" /l". The
                    // quotes keep paths with spaces intact.
                    if (key.GetValue(omDeskTopRunKey) == null)
                    {
                        string strPath = Utils.GetOMInstallPath();
                        strPath = Path.Combine(strPath, @"bin\OMDesktop.exe");
                        string strValue = "\"" + strPath + "\" /l";
                        key.SetValue(omDeskTopRunKey, strValue);
                        SetupLog.Info("PrepareUpgradeDM: Added back OMDesktop run key");
                    }
                    key.Close();
                }
                else
                {
                    SetupLog.Fatal("PrepareUpgradeDM: Could not find Windows key " + strSubKey + ".");
                }
            }
            catch
            {
                SetupLog.Fatal("PrepareUpgradeDM: Failed to add back OMDesktop run key.");
            }
        }

        private bool BackupMWDataSdfDatabase(out string strOutError)
        {
            bool bSucceeded = true;
            strOutError = "";

            try
            {
                // Overwrites any earlier working copy. The source is the backed-up bin folder, so
                // this copy depends on BackupApplication having run.
                System.IO.File.Copy(Path.Combine(Path.Combine(BackupDir, "bin"), "MWData.sdf"), SdfFileUsedByUpgrade, true);
            }
            catch (Exception Ex)
            {
                strOutError = "Failed to copy MWData database file. " + Ex.Message;
                SetupLog.Fatal("UpgradeMWDataSdfDatabase() exception: " + Ex.ToString());
                bSucceeded = false;
            }


            return bSucceeded;
        }

        public bool CopyBackMWDataSdfDatabase(out string strOutError, out string strTargetSdfFile)
        {
            bool bSucceeded = true;
            strOutError = "";
            strTargetSdfFile = "";

            try
            {
                // Targets InstallRootDir\bin\MWData.sdf. The out path is assigned before the copy,
                // so it holds the target even when the copy fails.
                strTargetSdfFile = Path.Combine(InstallRootDir, "bin");
                strTargetSdfFile = Path.Combine(strTargetSdfFile, "MWData.sdf");
                System.IO.File.Copy(SdfFileUsedByUpgrade, strTargetSdfFile, true);
            }
            catch (Exception Ex)
            {
                strOutError = "Failed to copy upgraded MWData database file. " + Ex.Message;
                SetupLog.Fatal("CopyBackMWDataSdfDatabase() exception: " + Ex.ToString());
                bSucceeded = false;
            }

            return bSucceeded;
        }

        /// <summary>
        /// THis method also writes to LOG file upon failure.
        /// </summary>
        /// <param name="strOutError"></param>
        /// <returns></returns>
        public bool RollBackOML(out string strOutError)
        {
            bool bRtn = true;
            strOutError = "";

            //Deploy good backup
            RollBackGoodBackup(Path.Combine(BackupDir, "bin"), Path.Combine(this.InstallRootDir, "bin"), out strOutError);
            // Failure is detected only by a non-empty error text from the restore.
            if (strOutError.Length > 0)
            {
                bRtn = false;
            }
            // The result is false when the restore reports an error in strOutError.

            RollBackService("MWExpertSystem");
            AddOMDesktopRunKey();
            return bRtn;
        }
        #endregion
    }
}
