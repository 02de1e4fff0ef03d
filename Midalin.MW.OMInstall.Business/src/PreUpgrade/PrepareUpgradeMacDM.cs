/*
 * Prepares a Mac Device Manager upgrade. It stops the expert system, copies the whole install root
 * into a backup folder chosen by the old version, deletes the installed bin folder, and makes a
 * working copy of the backed-up MWData.vdb5. Other public methods cover the later stages: the
 * version check, upgrading a database file through UpgradeVistaDB, copying the upgraded copy into
 * the install bin folder, running the installer package, writing version numbers, and restoring
 * files from the backup. The paths come from the shared InstallRootDir and BackupDir, whose bin
 * subfolders hold the application and MWData.vdb5. The bool methods report failure as a false
 * return, with FriendlyError and the setup log carrying the text.
 */
using System;
using System.Text;
using System.IO;
using LANRITOR.Setup;
using Midalin.MW.Install.Business.PreUpgrade;
using System.Data;
using Midalin.MW.Install.Business;
using Midalin.MW.OMInstall.Business.InstallManager;
using Midalin.MW.OMInstall.Business.UpgradeDatabase;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.Install.Business.UpgradeDatabase;
using Midalin.MW.OM.Business.CE_IntegrationData;

namespace Midalin.MW.OMInstall.Business.PreUpgrade
{
    /// <summary>
    /// This class inherits PrepareBase.
    /// </summary>
    public class PrepareUpgradeMacDM : PrepareBase
    {
        /// <summary>
        /// Parent of the setup's current directory. InstallPkg looks here for MacDMSetup.pkg and
        /// for the Resources folder that receives the upgrade flag file.
        /// </summary>
        private string pkgDir = string.Empty;
        /// <summary>
        /// Passed as the directory argument of every LaunchProcess call in this class, and is the
        /// starting point for pkgDir.
        /// </summary>
        private string currentDir = string.Empty;

        /// <summary>
        /// constructor of PrepareUpgradeMacDM.
        /// </summary>
        /// <param name="oldVersion"></param>
        /// <param name="installRootDir"></param>
        /// <example>
        /// 	<code lang="C#">
        /// 		PrepareUpgradeMacDM prepare = new PrepareUpgradeMacDM(oldNumVersion, installRootDir);
        /// 	</code>
        /// </example>
        public PrepareUpgradeMacDM(string oldVersion, string installRootDir)
            : base(ProductInitial.MWOM, oldVersion, installRootDir)
        {
            // Replaces the value the base constructor received from installRootDir with the OM
            // install path, so every path this class builds from InstallRootDir uses this value
            // instead.
            InstallRootDir = LANRITOR.Common.Utils.GetOMInstallPath();
            // The backup folder is looked up from the old version string. Its bin subfolder later
            // holds the copied application and both database copies.
            this.BackupDir = SetupHelper.GetMacDMBackupDir(oldVersion);
            currentDir = SetupHelper.GetCurrentDir();
            DirectoryInfo parent = Directory.GetParent(currentDir);
            pkgDir = parent.FullName;

        }

        /// <summary>
        /// Prepares for installing a new version of the product by backing up the 
        /// existing application and database file.
        /// </summary>
        public override void Prepare()
        {

            // The expert system is unloaded before any file is copied or deleted. Each failure
            // branch below loads it again, while on success it stays unloaded for the later
            // upgrade stages.
            SetupHelper.UnloadMWExpertSystem();


            // Back up application folder.
            bool succeeded = BackupApplication();

            // This branch logs, reloads and returns, so the delete and database backup steps below
            // are skipped.
            if (!succeeded)
            {
                SetupLog.Info("Rollback upgrade because BackupApplication failed.");
                SetupHelper.LoadMWExpertSystem();
                this.FriendlyError = OMInstallBusinessResourceManager.GetString("IDS_InstallationFailed");
                SetupLog.Fatal(this.FriendlyError);
                return;
            }

            //Delete application folder
            DeleteApplicationFolder();


            //Backup database file - 
            string dbFileUsedByUpgrade;
            // This runs after the bin folder is deleted, so it reads MWData.vdb5 from the copy
            // BackupApplication placed in BackupDir/bin. dbFileUsedByUpgrade receives the
            // working-copy path but is not used further here.
            succeeded = BackupDatabaseFile(out dbFileUsedByUpgrade);
            if (!succeeded)
            {
                SetupLog.Info("Rollback upgrade because BackupDatabaseFile failed.");
                // The install bin folder is already gone at this point, so it is restored from
                // BackupDir/bin before the expert system is loaded again.
                RollbackMacDM();
                SetupHelper.LoadMWExpertSystem();
                // Prefixes the installation-failed text to whatever FriendlyError already holds,
                // since BackupDatabaseFile only logs and sets no FriendlyError of its own.
                this.FriendlyError = OMInstallBusinessResourceManager.GetString("IDS_InstallationFailed") + "- " + FriendlyError;
                SetupLog.Fatal(this.FriendlyError);
            }
        }




        /// <summary>
        /// Backs up the existing installation folder.
        /// </summary>
        /// <returns>True if operation succeeds, false otherwise.</returns>
        public bool BackupApplication()
        {

            bool successful = true;
            SetupLog.Info("Backing up application directory to " + this.BackupDir);

            // cp -r copies the contents of the install root into BackupDir. Later steps expect the
            // database at BackupDir/bin, which holds whether or not BackupDir already exists.
            string parameter = "-r -f \"" + Path.Combine(InstallRootDir, ".") + "\" \"" + this.BackupDir + "\"";
            // The result is whatever LaunchProcess reports for the cp run, and FriendlyError is
            // set only when it reports failure.
            successful = SetupHelper.LaunchProcess("cp", parameter, currentDir, true, false);

            if (!successful)
            {
                this.FriendlyError = string.Format(@"Failed to backup application files. Error ");
            }

            return successful;
        }

        /// <summary>
        /// Delete Old Application folders
        /// </summary>
        /// <returns></returns>
        public bool DeleteApplicationFolder()
        {
            bool successful = true;
            string strError;

            // Only the bin subfolder of the OM install path is removed, while the rest of the
            // install root stays and the full copy remains in BackupDir. The path comes from
            // GetOMInstallPath again, which is the same source the constructor used for
            // InstallRootDir.
            successful = base.DeleteApplicationFolder(Path.Combine(LANRITOR.Common.Utils.GetOMInstallPath(), "bin"), out strError);

            if (!successful)
            {
                this.FriendlyError = string.Format(@"Failed to delete application files. Error: {0} ", strError);
                return successful;
            }

            return successful;
        }


        /// <summary>
        /// When rolling back we need to clean up the bad backup. 
        /// Deletes the backup folder if it exists.
        /// </summary>
        public void RollBackBackup_CleanBackupFolder()
        {
            try
            {
                // The existence check turns the method into a no-op when no backup folder exists.
                // The recursive delete removes the whole folder, including both database copies in
                // its bin subfolder.
                if (Directory.Exists(this.BackupDir))
                {
                    Directory.Delete(this.BackupDir, true);
                }
            }
            catch (Exception err)
            {
                // Any delete error is only logged. The method returns nothing, so a caller cannot
                // tell whether the folder is gone.
                string exc = err.Message;
                SetupLog.Fatal("Rollback action failed while trying to delete the bad backup folder - " + Environment.NewLine + this.BackupDir + Environment.NewLine + "Exception: " + exc);
            }
        }

        /// <summary>
        /// Replaces the failed new version with the backup.
        /// </summary>
        /// <param name="strError"></param>
        protected void RollBackGoodBackup(out string strError)
        {
            // The source is the application copy made by BackupApplication, and the target is the
            // install bin folder that DeleteApplicationFolder removes.
            string stowawayDir = Path.Combine(this.BackupDir, "bin");
            string deletedDir = System.IO.Path.Combine(this.InstallRootDir, "bin");
            SetupLog.Info("Rolling back ... ");

            // strError starts empty, and either CopyFolder's out value or the exception message
            // below replaces it.
            strError = string.Empty;
            try
            {               

                // Copy back good backup (bin)
                bool overwrite = true;
                // Overwrite is true, so backed-up files replace any files with the same name
                // already in the install bin folder.
                SetupHelper.CopyFolder(stowawayDir, deletedDir, overwrite, out strError);
                SetupLog.Info("Rolled back " + deletedDir);

            }
            catch (Exception err)
            {
                strError = err.Message;
                SetupLog.Fatal("Rollback action failed while trying to recover application files from backup folder: " + Environment.NewLine + stowawayDir + Environment.NewLine + "Exception: " + strError);
            }
        }

        /// <summary>
        /// Update version number in MWConfig.
        /// </summary>
        /// <param name="strCurrentOMVersion">New version number</param>
        /// <returns></returns>
        public static bool UpdateVersionInfo(string strCurrentOMVersion)
        {
            bool result = true;
            try
            {
                // Read Version number of setup - installed and upgraded build
                Version objVersion = new Version(strCurrentOMVersion);
                string strVersionNum = objVersion.Major.ToString() + "." + objVersion.Minor.ToString() + "." + objVersion.Build.ToString();
                string strBuildNum = objVersion.Revision.ToString();

                // The two keys are written one after the other. If the second write fails,
                // VersionNumber is already updated even though the method returns false.
                OMCommonDataProvider.SetValueInMWConfig("VersionNumber", strVersionNum);
                SetupLog.Info(string.Format("Updated MWConfig VersionNumber  {0}", strVersionNum)); 
                OMCommonDataProvider.SetValueInMWConfig("BuildNumber", strBuildNum);
                SetupLog.Info(string.Format("Updated MWConfig BuildNumber = {0} ", strBuildNum));
            }
            catch (Exception ex)
            {
                result = false;
                SetupLog.Fatal("SQL Database UpdateVersionInfo() exception: " + ex.ToString());
            }
            return result;
        }


       /// <summary>
        /// Read version of current installation and compare to new installation. 
        /// </summary>
        /// <returns></returns>
        public bool CheckExistingDMVersion()
        {
            SetupLog.Info("Checking version"); 
            bool result = true;
            // A null or empty package version goes to the else branch and fails the check rather
            // than letting the upgrade continue.
            string newVersion = InstallManagerHelper.GetPackageVersionFromMWVersionFile();

            SetupLog.Info(string.Format("New version: {0}", newVersion));

            if (!string.IsNullOrEmpty(newVersion))
            {
                // A non-empty string that is not a valid version makes this constructor throw. No
                // catch exists in this method, so the exception reaches the caller.
                Version version = new Version(newVersion);

                if (version <= base.OldVersion)
                {
                    result = false;
                    SetupLog.Fatal("Managed Workplace Device Manager - cannot be upgraded to the same version or an older version. " + System.Environment.NewLine + "Current target product version: " + OldVersion.ToString() + System.Environment.NewLine + "Upgrade package version: " + newVersion);
                    base.FriendlyError = "Managed Workplace Device Manager " + OMInstallBusinessResourceManager.GetString("IDS_CannotUpgradeToSameVersion");
                }
            }
            else
            {
                base.FriendlyError = "Failed to retrieve binary version from Properties\\AssemblyInfoShared.cs";
                SetupLog.Fatal(base.FriendlyError);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Upgrade VistaDB MWData.vdb5 file.
        /// Use generic database upgrade now.
        /// </summary>
        /// <param name="mwDatabaseFilePath">MWData.vdb5</param>
        /// <returns></returns>
        public bool UpgradeMWDataDatabaseVistaDB(string mwDatabaseFilePath)
        {
            bool result = true;
            try
            {
                // UpgradeVistaDB.ExeDMUpgradeGeneric has no catch of its own, for example around
                // parsing the stored version, so this catch turns its exceptions into false with
                // FriendlyError set. A plain false return from it leaves FriendlyError unchanged.
                result = UpgradeVistaDB.ExeDMUpgradeGeneric(mwDatabaseFilePath);
            }
            catch (Exception exp)
            {
                base.FriendlyError = "Failed to upgrade MWData database. " + exp.Message;
                SetupLog.Fatal("UpgradeMWDataDatabaseVistaDB() exception: " + exp.ToString());
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Rollback upgrade
        /// </summary>
        /// <returns></returns>
        public bool RollbackMacDM()
        {
            bool result = true;
            string strError = string.Empty;

            // Calls the three-argument RollBackGoodBackup overload with the backup and install bin
            // folders, not the one-argument method in this class. Only whether the error text is
            // empty decides the result.
            RollBackGoodBackup(Path.Combine(this.BackupDir, "bin"), Path.Combine(this.InstallRootDir, "bin"), out strError);
            if (!string.IsNullOrEmpty(strError))
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Backup the database file to the backup location
        /// </summary>
        /// <returns></returns>
        public bool BackupDatabaseFile(out string dbFileUsedByUpgrade)
        {
            dbFileUsedByUpgrade = string.Empty;
            string dbFile = string.Empty;
            bool successful = true;
            try
            {
                // Reads the database from the backup copy because Prepare has deleted the install
                // bin folder by the time this runs. The plain MWData.vdb5 there stays untouched
                // for RollbackDatabaseFile, and MWData_upgraded.vdb5 is the file
                // CopyUpgradeDatabaseFileToTarget later copies into the install bin folder.
                dbFile = Path.Combine(this.BackupDir, "bin");
                dbFile = Path.Combine(dbFile, "MWData.vdb5");

                dbFileUsedByUpgrade = Path.Combine(this.BackupDir, "bin");
                dbFileUsedByUpgrade = Path.Combine(dbFileUsedByUpgrade, "MWData_upgraded.vdb5");
                
                string parameter = "-f \"" + dbFile + "\" \"" + dbFileUsedByUpgrade + "\"";
                // -f lets cp replace an existing destination file. dbFileUsedByUpgrade is assigned
                // before the copy, so the caller receives the path even when the copy fails.
                successful = SetupHelper.LaunchProcess("cp", parameter, currentDir, true, false);

                if (!successful)
                {
                    SetupLog.Fatal(string.Format("Failed to backup VistaDB database file from {0} to {1}.", dbFile, dbFileUsedByUpgrade));
                }
            }
            catch (Exception exp)
            {
                successful = false;
                SetupLog.Fatal(string.Format("Failed to backup VistaDB database file from {0} to {1}.{2}Exception: {3}", dbFile, dbFileUsedByUpgrade, Environment.NewLine, exp.ToString()));
            }
            return successful;
           
        }
        /// <summary>
        /// Copies BackupDir/bin/MWData_upgraded.vdb5 over InstallRootDir/bin/MWData.vdb5, which
        /// puts the working copy into the installed location under its normal name.
        /// </summary>
        public bool CopyUpgradeDatabaseFileToTarget()
        {
            bool successful = true;
            string dbFile = string.Empty;
            string dbFileUsedByUpgrade = string.Empty;

            try
            {
                dbFile = Path.Combine(this.InstallRootDir, "bin");
                dbFile = Path.Combine(dbFile, "MWData.vdb5");
                dbFileUsedByUpgrade = Path.Combine(this.BackupDir, "bin");
                dbFileUsedByUpgrade = Path.Combine(dbFileUsedByUpgrade, "MWData_upgraded.vdb5");
                string parameter = "-f \"" + dbFileUsedByUpgrade + "\" \"" + dbFile + "\"";
                successful = SetupHelper.LaunchProcess("cp", parameter, currentDir, true, false);
                // This line is logged whatever cp returned, and only the return value tells the
                // caller whether the copy happened.
                SetupLog.Info(string.Format("Copied back upgraded database file from {0} to {1}.",dbFileUsedByUpgrade, dbFile));
            }
            catch (Exception exp)
            {
                base.FriendlyError = "Failed to copy upgraded MWData database file. " + exp.Message;
                SetupLog.Fatal(string.Format("Failed to copy database file from {0} to {1}.{2}Exception: {3}", dbFileUsedByUpgrade, dbFile, Environment.NewLine, exp.ToString()));
                successful = false;
            }
            return successful;
 
        }


        /// <summary>
        /// Rollback by copying the MW database file in the backup folder.
        /// </summary>
        /// <returns></returns>
        public bool RollbackDatabaseFile()
        {
            bool result = true;
            string backupDbFile = string.Empty;
            string dbFile = string.Empty;

            try
            {
                // Restores the untouched MWData.vdb5 that BackupDatabaseFile left beside the
                // working copy, overwriting the database in the install bin folder.
                backupDbFile = Path.Combine(this.BackupDir, "bin");
                backupDbFile = Path.Combine(backupDbFile, "MWData.vdb5");
                dbFile = Path.Combine(this.InstallRootDir, "bin");
                dbFile = Path.Combine(dbFile, "MWData.vdb5");
                
                string parameter = "-f \"" + backupDbFile + "\" \"" + dbFile + "\"";
                // A failed cp only returns false here. FriendlyError is set only when an exception
                // reaches the catch.
                result = SetupHelper.LaunchProcess("cp", parameter, currentDir, true, false);
            }
            catch (Exception exp)
            {
                result = false;
                base.FriendlyError = "Failed to rollback database file.";
                SetupLog.Fatal(string.Format("Failed to rollback VistaDB database file from {0} to {1}. {2}Exception: {3}", backupDbFile, dbFile, Environment.NewLine, exp.ToString()));
            }
            return result;
        }


        /// <summary>
        /// Invokes the installer command on the setup package,
        /// with a temp flag file marking the upgrade.
        /// </summary>
        /// <returns></returns>
        public bool InstallPkg()
        {
            bool result = true;
            // The flag file goes in the Resources folder next to the package, and both sit under
            // pkgDir.
            string tempFlagFilePath = Path.Combine(pkgDir, "Resources");
            tempFlagFilePath = Path.Combine(tempFlagFilePath, "pkg_upgrade.txt");
           

            try
            {
                string pkgFile = Path.Combine(pkgDir, "MacDMSetup.pkg");
                // The stream from File.Create is closed at once. The flag file still exists for the
                // installer to see, and no handle is held when the finally block deletes it.
                File.Create(tempFlagFilePath).Dispose();
                SetupLog.Info(string.Format("Created a temp file used for upgrade {0}", tempFlagFilePath));

                // -target / installs onto the boot volume, and -allowUntrusted lets the installer
                // accept a package whose signature it does not trust.
                string parameter = string.Format("-pkg \"{0}\" -target / -allowUntrusted", pkgFile);                     
                // The result is the installer outcome as LaunchProcess reports it, unless deleting
                // the flag file fails afterwards.
                result = SetupHelper.LaunchProcess("installer", parameter, currentDir, true, false);
            }
            catch (Exception exp)
            {
                SetupLog.Fatal(string.Format("InstallPkg() exception: {0}", exp.ToString()));
                result = false;
                
            }
            finally
            {
                //delete the temp file.
                try
                {
                    // The finally block runs whether the installer succeeded, failed or
                    // File.Create threw, so the flag file is removed in every case unless the
                    // delete itself fails.
                    if (File.Exists(tempFlagFilePath))
                    {
                        File.Delete(tempFlagFilePath);
                        SetupLog.Info(string.Format("Deleted temp file  - {0}", tempFlagFilePath));
                    }
                }
                catch (Exception ex)
                {
                    SetupLog.Fatal(string.Format("Failed to delete:  {0}. Exception: {1}", tempFlagFilePath, ex.ToString()));
                    // A delete failure turns an otherwise successful install into false.
                    result = false;
                }
            }
            return result;
        }
    }
}
