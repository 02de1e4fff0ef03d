/*
 * Base class for pre-upgrade preparation of an installed product, with Prepare left to subclasses.
 * Construction records the pre-upgrade version in the product's registry key and derives a backup
 * folder from the install root and that version. The helpers back up the application folder,
 * restore it or restart a service on rollback, and delete the application folder with a retry.
 * Others prune old setup logs and backup folders. Most helpers log errors instead of throwing and
 * report results as booleans, with error text in out parameters.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using System.Threading;
using System.IO;
using System.ServiceProcess;
using System.Security.Principal;
using System.Management;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Data;

using LANRITOR.Setup;
using LANRITOR.Common;

namespace Midalin.MW.Install.Business.PreUpgrade
{
    public abstract class PrepareBase
    {
        public abstract void Prepare();

        #region Public members

        private string _strStatus = "";
        public string Status
        {
            get { return _strStatus; }
            set { _strStatus = value; }
        }

        public string FriendlyError { get; set; }

        public bool Succeeded { get; set; }

        public bool IsSilent { get; set; }

        public Version ProductVersionBeforeUpgrade { get; set; }
        public string InstallRootDir { get; set; }
        public string BackupDir { get; set; }
        public ProductInitial ProductInitial { get; set; }
        
        #endregion

        #region Constructors
        public PrepareBase(ProductInitial productInitial, string productVersionBeforeUpgrade, string installRootDir)
        {
            ProductInitial = productInitial;
            ProductVersionBeforeUpgrade = new Version(productVersionBeforeUpgrade);
            InstallRootDir = installRootDir;
            BackupDir = InstallRootDir.TrimEnd('\\') + ProductVersionBeforeUpgrade.ToString() + "_backup";
            SaveProductVersionBeforeUpgradeToRegistry();
        }
        #endregion

        /// <summary>
        /// Only the SC and OM initials map to a registry key; any other initial is logged and
        /// nothing is written. If the key cannot be opened, nothing is written either. Exceptions
        /// are logged as fatal and never reach the constructor.
        /// </summary>
        private void SaveProductVersionBeforeUpgradeToRegistry()
        {
            try
            {
                string strOmRegPath = "";
                if(ProductInitial == ProductInitial.SC)
                {
                    strOmRegPath = @"SOFTWARE\Level Platforms\Managed Workplace\Service Center";
                }
                else if(ProductInitial == ProductInitial.OM)
                {
                    strOmRegPath = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager";
                }
                else
                {
                    SetupLog.Info("SaveProductVersionBeforeUpgradeToRegistry(): Invalid product initial!");
                    return;
                }

                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(strOmRegPath), true);
                if (regKey != null)
                {
                    if (ProductVersionBeforeUpgrade < new Version(10, 10))
                    {
                        if (regKey.GetValue("VersionNumber") != null)
                        {
                            regKey.DeleteValue("VersionNumber");
                        }
                        if (regKey.GetValue("BuildNumber") != null)
                        {
                            regKey.DeleteValue("BuildNumber");
                        }
                    }

                    // SetValue with a Version object stores its string form as a string value, for
                    // example 16.0.0.320.
                    regKey.SetValue("MWProductVersionBeforeUpgrade", ProductVersionBeforeUpgrade);
                    regKey.Close();
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("SaveProductVersionBeforeUpgradeToRegistry() Exception" + Environment.NewLine + ex.ToString());
            }
        }

        #region Rollback related functions
        /// <summary>
        /// A missing folder is not an error. A failed delete is logged as fatal and not reported to
        /// the caller.
        /// </summary>
        public void RollBackBackup_CleanBackupFolder(string strBackupFolder)
        {
            try
            {
                if (Directory.Exists(strBackupFolder))
                    Directory.Delete(strBackupFolder, true);
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                msg = "Rollback action failed while trying to delete the bad backup folder - " + Environment.NewLine +
                    strBackupFolder +
                    Environment.NewLine + "Exception: " + msg;
                SetupLog.Fatal(msg);
            }
        }

        /// <summary>
        /// Copies the backup back over the application folder. The result is false when CopyFolder
        /// reports failure or an exception is thrown; CopyFolder's error text reaches outError.
        /// </summary>
        public bool RollBackGoodBackup(string strFrom, string strTo, out string outError)
        {
            SetupLog.Info("Rolling back ... ");
            
            bool bOK = true;
            outError = "";
            try
            {
                //copy the files from sourceFolder to the app folder
                bool forceAdmin = true;
                // The true passed here fills CopyFolder's bIgnoreError parameter.
                bOK = CopyFolder(strFrom, strTo, forceAdmin, out outError);
                
                if (bOK)
                    SetupLog.Info("Rolled back " + strTo);
            }
            catch (Exception ex)
            {
                outError = ex.Message;
                outError = "Rollback action failed while trying to recover application files from backup folder: " + Environment.NewLine +
                    strFrom +
                    Environment.NewLine + "Exception: " + outError;
                bOK = false;
            }

            Thread.Sleep(10000); //wait for System resources to be correctly reverted back by Windows OS

            return bOK;
        }

        /// <summary>
        /// Does nothing when the service is not installed. For a service named mwexpertsystem in
        /// any case, failure actions are set through SetupHelper before the start. A failed start
        /// is only logged, and the caller gets no result.
        /// </summary>
        public void RollBackService(string strServiceName)
        {
            SetupLog.Info("Rolling back ... ");
            bool bServiceExists = SetupHelper.DoesWindowServiceExist(strServiceName);
            if (bServiceExists)
            {
                //for MW 23.1 fix
                if (strServiceName.Equals("mwexpertsystem", StringComparison.OrdinalIgnoreCase))
                {
                    SetupHelper.SetServiceFailureActionsUsingSC(strServiceName);
                }

                string outError;
                bool bOK = SetupHelper.StartService(strServiceName, out outError);
                if (!bOK)
                {
                    outError = "Rollback action failed while trying to start service " + strServiceName +
                    Environment.NewLine + "Exception: " + outError;
                    SetupLog.Fatal(outError);
                }
                else
                {
                    SetupLog.Info("Rolled back - start service " + strServiceName);
                }
            }

            return;
        }
        #endregion
        
        /// <summary>
        /// Copies only when strTo does not exist yet. When it does exist, the earlier backup is
        /// kept and true is returned without copying. As in RollBackGoodBackup, the true flag is
        /// passed as CopyFolder's bIgnoreError.
        /// </summary>
        public bool BackupApplication(string strFrom, string strTo, out string strError)
        {
            bool retVal = true;
            strError = "";
            if (!Directory.Exists(strTo))
            {
                Directory.CreateDirectory(strTo);
                {
                    bool forceAdmin = true;
                    retVal = CopyFolder(strFrom, strTo, forceAdmin, out strError);
                }
            }
            else
            {
                SetupLog.Info("Skipped backing up application files - folder exists: " + strTo);
            }
            return retVal;
        }

        

        private bool CopyFolder(string strFrom, string strTo, bool bIgnoreError, out string strError)
        {
            return SetupHelper.CopyFolder(strFrom, strTo, bIgnoreError, out strError);
        }

        /// <summary>
        /// Runs regedit with /e and /s to export the HKEY_LOCAL_MACHINE key into
        /// LANRITORRegBackup.reg in strBackupPath, then waits for it to exit. True means the
        /// process ran without throwing; the export's own outcome is not read.
        /// </summary>
        private bool ExportLANRITORRegistryEntry(string strBackupPath)
        {
            bool retVal = true;
            try
            {
                string strRegPath = @"SOFTWARE\Level Platforms\Managed Workplace";
                strBackupPath = Path.Combine(strBackupPath, "LANRITORRegBackup.reg");

                //Export the LANRITOR registry entry for backup
                string commandLineToLaunch = "/e /s \"" + strBackupPath + "\"" + " \"HKEY_LOCAL_MACHINE\\" + strRegPath + "\"";

                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                
                proc.StartInfo.FileName = "regedit.exe";
                proc.StartInfo.UseShellExecute = true;
                proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                proc.StartInfo.Arguments = commandLineToLaunch;

                proc.Start();
                proc.WaitForExit();
            }
            catch (Exception ex)
            {
                retVal = false;
                SetupLog.Info("Unable to export LANRITOR Registry Entry" + ex.ToString());
            }
            return retVal;
        }
        /// <summary>
        /// When ContainsIgnoreCase matches "Onsite Manager", the expert-system process is killed
        /// first. If the recursive delete throws, the method waits five seconds and tries once
        /// more. If that also throws, it deletes the top-level files one by one, stops at the first
        /// failure and returns false with that message. Subfolders are left in that last step, and
        /// the result is still true if every top-level file went.
        /// </summary>
        public bool DeleteApplicationFolder(string strAppFoler, out string strError)
        {
            bool successful = true;
            strError = "";
            try
            {
                if (strAppFoler.ContainsIgnoreCase("Onsite Manager"))
                {
                    FinialKillMWExpertSystemProcess();
                }
                if (Directory.Exists(strAppFoler))
                    Directory.Delete(strAppFoler, true);
            }
            catch (Exception ex)
            {
                try
                {
                    SetupLog.Warn(ex.Message + " Will delete it again.");
                    Thread.Sleep(5000);
                    if (Directory.Exists(strAppFoler))
                        Directory.Delete(strAppFoler, true);
                }
                catch (Exception ex2)
                {
                    SetupLog.Warn(ex2.Message);
                    DirectoryInfo di = new DirectoryInfo(strAppFoler);
                    FileInfo[] fis = di.GetFiles();
                    foreach (FileInfo item in fis)
                    {
                        try
                        {
                            File.Delete(item.FullName);
                        }
                        catch (Exception ex3)
                        {
                            successful = false;
                            strError = ex3.Message;
                            SetupLog.Fatal(strError);
                            break;
                        }
                    }
                }
            }
            return successful;
        }

        /// <summary>
        /// Deletes setup logs matching LANRITOR_&lt;initial&gt;_MSI*.log, keeping any whose name
        /// contains the pre-upgrade version or the running assembly's file version. Both branches
        /// apply the same test.
        /// </summary>
        public void DeleteObsoleteSetupLogFiles()
        {
            try
            {   //LANRITOR_SC_MSI_16.00.00.320_15-Mar-2017.log
                string setupLogFilesDir = SetupLog.GetLanritorSetupLogFileDir();
                // ProductInitial formats as its enum name, so SC gives the filter
                // LANRITOR_SC_MSI*.log.
                string filter = String.Format("LANRITOR_{0}_MSI*.log", ProductInitial);
                DirectoryInfo di = new DirectoryInfo(setupLogFilesDir);
                foreach (var fileInfo in di.GetFiles(filter, SearchOption.TopDirectoryOnly))
                {
                    //delete hotfix logs but don't delete original build's logs nor current build's logs
                    if(ProductInitial == ProductInitial.OM)
                    {
                        //OM does not have origianl build number on UpgradeAction file name (UpgradePreparation_MSI_16.00.00.320_15-Mar-2017.log)
                        if (!fileInfo.Name.Contains(ProductVersionBeforeUpgrade.ToString()) && !fileInfo.Name.Contains(VersioningControl.GetCurrentRunningAssemblyFileVersion().ToString()))
                        {
                            File.Delete(fileInfo.FullName);
                        }
                    }
                    else
                    {
                        if (!fileInfo.Name.Contains(ProductVersionBeforeUpgrade.ToString()) && !fileInfo.Name.Contains(VersioningControl.GetCurrentRunningAssemblyFileVersion().ToString()))
                        {
                            File.Delete(fileInfo.FullName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn(string.Format("DeleteObsoleteSetupLogFiles() Exception: {0}", ex.ToString()));
            }
        }

        //MW-23.2 added
        public void DeleteOldBackupFolders()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                string currentDir = SetupHelper.GetCurrentDir();              
                string regValue = Utils.ReadRegistryValue(Utils.RegistryRedirectionFor64bitMode(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install"), "IsOML");
                string configFilePath = Path.Combine(currentDir, "SupportedDBUpgradePath_OM_CE.xml");
                if (string.IsNullOrEmpty(regValue))
                {
                    configFilePath = Path.Combine(currentDir, "SupportedDBUpgradePath_OM_Express.xml");
                }
                doc.Load(configFilePath);

                string xpath = string.Format(@"//configuration/MWData/add");
                XmlNodeList nodes = doc.SelectNodes(xpath);
                foreach (XmlNode node in nodes)
                {
                   string version = node.Attributes["key"].Value;
                    if (new Version(version) < ProductVersionBeforeUpgrade)
                    {
                        string strFrom = InstallRootDir.TrimEnd('\\') + version + "_backup";
                        if (Directory.Exists(strFrom))
                        {
                            try
                            {
                                Directory.Delete(strFrom, true);
                                SetupLog.Info("Cleaning up old backup folder " + strFrom);
                            }
                            catch (Exception ex)
                            {
                                SetupLog.Warn(String.Format("Unable to delete old backup folder {0} - Exception: {1}", strFrom, ex));
                                //continue the upgrade - don't fail upgrade just because of the deletion error
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn(String.Format("DeleteOldBackupFolders() Exception: {0}", ex));
            }
        }

        /// <summary>
        /// LaunchTaskKill is called only when at least one process with that name is running. It is
        /// passed the process name and two executable names, and the warning is logged once the
        /// call returns. Exceptions are logged and swallowed.
        /// </summary>
        private void FinialKillMWExpertSystemProcess()
        {
            try
            {
                //final attempt to kill MWExpertSystem if it still running
                Process[] pro = Process.GetProcessesByName("MWExpertSystem");
                if (pro != null && pro.Length!=0)
                {
                    DMInstall.LaunchTaskKill("MWExpertSystem", new[] { "MWInstallManager.exe" , "OMHotfix.exe"});

                    SetupLog.Warn("Successfully killed process MWExpertSystem.");
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn("FinialKillMWExpertSystemProcess() exception: " + ex.ToString());
            }
            return;
        }
    }
}
