/*
 * Applies a hotfix to an installed product using an XML config file and a patched-file manifest
 * that sit beside the running setup. The hotfix's own version is the running assembly's file
 * version. A subclass supplies the installed version through GetMWProductVersion.
 * IsSupportedHotfix and the cumulative-hotfix queries accept only versions that share major, minor
 * and build with the hotfix and have a lower revision. UpdateOtherFile first backs up each file or
 * folder listed in the manifest into a per-version backup folder under the install path, then
 * copies the patched copy over the target.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using LANRITOR.Common;
using SetupLog = LANRITOR.Setup.SetupLog;
using LANRITOR.Setup;
using System.Windows.Forms;

namespace Midalin.MW.Install.Business.Hotfix
{
    /// <summary>
    /// The names are relative paths. The Patched* folders are joined to HotfixCurrentDir, and
    /// HotfixBackupFolder is joined to MWInstallPath, as UpdateOtherFile and DoesFolderContainFiles
    /// do.
    /// </summary>
    public class HotfixConst
    {
        public static string PatchedDllFolder = @"PatchedDll";
        public static string PatchedOtherFileFolder = @"PatchedOtherFile";
        public static string PatchedSqlScriptFolder = @"PatchedSqlScript";
        public static string PatchedMsiFolder = @"PatchedMsi";
        public static string HotfixBackupFolder = @"HotFixBackup"; //E:\Program Files (x86)\MIDALIN\Managed Workplace\
        /// <summary>
        /// This manifest is read from inside the PatchedOtherFile folder. When it is absent,
        /// UpdateOtherFile only logs its start message and returns true.
        /// </summary>
        public static string PatchedOtherFileXmlFileName = @"PatchedOtherFile.xml";
    }

    /// <summary>
    /// Subclasses must supply GetMWProductVersion and may override ApplyHotfix. The other members
    /// read the config file and folders named by the properties below.
    /// </summary>
    public abstract class MWHotfix
    {
        /// <summary>
        /// IsSupportedHotfix uses this value for its comparison, and UpdateOtherFile uses its
        /// string form to name the backup subfolder. A null result makes IsSupportedHotfix throw
        /// when it reads Major.
        /// </summary>
        public abstract Version GetMWProductVersion();

        public string HotfixConfigFilePath { get; set; }
        public string MWInstallPath { get; set; }
        public string HotfixTitle { get; set; }
        public string HotfixCurrentDir { get; set; }
        /// <summary>
        /// The constructor sets HotfixResult to true and HotfixError to an empty string, and no
        /// member of this class changes either afterwards.
        /// </summary>
        public bool HotfixResult { get; set; }
        public string HotfixError { get; set; }
        
        public MWHotfix(string productName, string hotfixConfigFilePath, string mwInstallPath)
        {
            HotfixConfigFilePath = hotfixConfigFilePath;
            MWInstallPath = mwInstallPath;
            HotfixTitle = String.Format("{0} hotfix {1}", productName, CurrentHotfixVersion);
            HotfixResult = true;
            HotfixError = "";
            HotfixCurrentDir = Utils.GetCurrentDir();
        }

        /// <summary>
        /// The base version does nothing, so a hotfix performs work only through a subclass
        /// override.
        /// </summary>
        public virtual void ApplyHotfix()
        {
        }

        /// <summary>
        /// Returns true only when the installed version equals the hotfix on major, minor and build
        /// and has a strictly lower revision. An equal revision gives false, as does any difference
        /// in major, minor or build. An installed version written without a revision has Revision
        /// -1, which is lower than any hotfix revision.
        /// </summary>
        public bool IsSupportedHotfix
            //MW 17.0.0.428 is a supported hot fix IF the current product is 17.0.0.427, granted the major minor build is same
        {
            get
            {
                Version mwProductVersion = GetMWProductVersion();
                if (mwProductVersion.Major == CurrentHotfixVersion.Major && 
                    mwProductVersion.Minor == CurrentHotfixVersion.Minor &&
                    mwProductVersion.Build == CurrentHotfixVersion.Build && 
                    mwProductVersion.Revision < CurrentHotfixVersion.Revision)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The version is fetched again on every access rather than cached, so each comparison in
        /// the loops below repeats the call.
        /// </summary>
        public Version CurrentHotfixVersion
        {
            get
            {
                return  LANRITOR.Setup.VersioningControl.GetCurrentRunningAssemblyFileVersion();
            }
        }
        
        /// <summary>
        /// Only files directly inside either folder count, so a patch folder that holds only
        /// subfolders reports false.
        /// </summary>
        public bool NeedToFixFile()
        {
            //Either dll or other files exist
            return DoesFolderContainFiles(HotfixConst.PatchedDllFolder) || DoesFolderContainFiles(HotfixConst.PatchedOtherFileFolder);
        }

        public bool HasCumulativeHotfix()
        {
            bool bOk = false;
            List<CumulativeHotfix> cumulativeHotfixes = new List<CumulativeHotfix>();

            XmlDocument doc = new XmlDocument();
            doc.Load(this.HotfixConfigFilePath);
            string xpath = string.Format(@"//configuration/cumulativeHotfix/add");
            XmlNodeList nodes = doc.SelectNodes(xpath);
            if (nodes != null && nodes.Count > 0)
            {
                foreach (XmlNode node in nodes)
                {
                    Version version = new Version(node.Attributes["version"].Value);
                    if (version.Major == CurrentHotfixVersion.Major && 
                        version.Minor == CurrentHotfixVersion.Minor &&
                        version.Build == CurrentHotfixVersion.Build && 
                        version.Revision < CurrentHotfixVersion.Revision)
                    {
                        bOk = true;
                        break;
                    }
                }
            }
            return bOk;
        }

        public List<CumulativeHotfix> GetCumulativeHotfixs()
        {
            List<CumulativeHotfix> cumulativeHotfixes = new List<CumulativeHotfix>();

            XmlDocument doc = new XmlDocument();
            doc.Load(this.HotfixConfigFilePath);
            string xpath = string.Format(@"//configuration/cumulativeHotfix/add");
            XmlNodeList nodes = doc.SelectNodes(xpath);

            foreach (XmlNode node in nodes)
            {
                Version version = new Version(node.Attributes["version"].Value);
                if (version.Major == CurrentHotfixVersion.Major && 
                    version.Minor == CurrentHotfixVersion.Minor && 
                    version.Build == CurrentHotfixVersion.Build && 
                    version.Revision < CurrentHotfixVersion.Revision)
                {
                    CumulativeHotfix cu = new CumulativeHotfix();
                    cu.ClassName = node.Attributes["runOnceClass"].Value;
                    cu.Version = new Version(node.Attributes["version"].Value);
                    cu.Title = String.Format("{0} - {1} ", node.Attributes["title"].Value, cu.Version.ToString());
                    cumulativeHotfixes.Add(cu);
                }
            }
            
            return cumulativeHotfixes;
        }

        /// <summary>
        /// Uses the same filter and the same title format as GetCumulativeHotfixs but returns only
        /// the strings. It never reads runOnceClass, so entries missing that attribute still
        /// succeed here.
        /// </summary>
        public List<string> GetCumulativeHotfixTitles()
        {
            List<string> cumulativeHotfixes = new List<string>();

            XmlDocument doc = new XmlDocument();
            doc.Load(this.HotfixConfigFilePath);
            string xpath = string.Format(@"//configuration/cumulativeHotfix/add");
            XmlNodeList nodes = doc.SelectNodes(xpath);

            foreach (XmlNode node in nodes)
            {
                Version version = new Version(node.Attributes["version"].Value);
                if (version.Major == CurrentHotfixVersion.Major && 
                    version.Minor == CurrentHotfixVersion.Minor && 
                    version.Build == CurrentHotfixVersion.Build && 
                    version.Revision < CurrentHotfixVersion.Revision)
                {
                    string title = String.Format("{0} - {1} ", node.Attributes["title"].Value, version.ToString());
                    cumulativeHotfixes.Add(title);
                }
            }
            
            return cumulativeHotfixes;
        }

        /// <summary>
        /// Returns false if any single file or folder step failed, but carries on with the
        /// remaining entries. Only an exception outside the per-entry try blocks stops the run, and
        /// it is logged as fatal. Examples are a malformed manifest, a missing attribute or a
        /// non-boolean newfile value.
        /// </summary>
        public bool UpdateOtherFile()
        {
            bool success = true;
            try
            {
                SetupLog.Info("");
                SetupLog.Info("Starting to update files from PatchedOtherFile folder...");
                string strHotfixOtherFilePath = Path.Combine(this.HotfixCurrentDir, HotfixConst.PatchedOtherFileFolder);
                string xmlFilePath = Path.Combine(strHotfixOtherFilePath, HotfixConst.PatchedOtherFileXmlFileName);
                if (File.Exists(xmlFilePath))
                {
                    // Backups go under the install path in HotFixBackup, then a folder named after
                    // the installed version, then PatchedOtherFile. Each installed version
                    // therefore keeps its own backup set, and a rerun of the same hotfix finds the
                    // backups it already made.
                    string strMWHotFixBackupFolder = Path.Combine(this.MWInstallPath, HotfixConst.HotfixBackupFolder);
                    if (!Directory.Exists(strMWHotFixBackupFolder))
                    {
                        Directory.CreateDirectory(strMWHotFixBackupFolder);
                    }

                    //Create version folder
                    string versionFolder = Path.Combine(strMWHotFixBackupFolder, GetMWProductVersion().ToString());
                    if (!Directory.Exists(versionFolder))
                    {
                        Directory.CreateDirectory(versionFolder);
                    }

                    string strMWHotFixBackupFolderOtherFile = Path.Combine(versionFolder, HotfixConst.PatchedOtherFileFolder);
                    if (!Directory.Exists(strMWHotFixBackupFolderOtherFile))
                    {
                        Directory.CreateDirectory(strMWHotFixBackupFolderOtherFile);
                    }

                    XmlDocument doc = new XmlDocument();
                    doc.Load(xmlFilePath);
                    string xpath = string.Format(@"//root/files/file");
                    XmlNodeList nodes = doc.SelectNodes(xpath);
                    foreach (XmlNode node in nodes)
                    {
                        // Each file node must carry filename, targetpath and newfile.
                        // Convert.ToBoolean accepts only "true" or "false" in any case and throws
                        // a FormatException for anything else.
                        string filename = node.Attributes["filename"].Value;
                        string targetPath = node.Attributes["targetpath"].Value;
                        bool bNewFile = Convert.ToBoolean(node.Attributes["newfile"].Value);

                        // An empty targetpath or a single backslash means the install root. Any
                        // other value is combined with the install root as a subfolder.
                        string targetFolder = this.MWInstallPath;
                        if(!string.IsNullOrEmpty(targetPath))//don't need to add subfolder if there's not subfolder
                        {
                            if(!targetPath.Equals(@"\"))
                            {
                                targetFolder = Path.Combine(this.MWInstallPath, targetPath);
                            }
                        }
                        else
                        {
                            targetFolder = this.MWInstallPath;
                            SetupLog.Info(String.Format("targetpath is not defined from {0}. Using MW root path.", HotfixConst.PatchedOtherFileXmlFileName));
                        }

                        // From this point targetFolder holds the full path of the target file, not
                        // a folder.
                        targetFolder = Path.Combine(targetFolder, filename);

                        // Only files marked as existing (newfile false) are backed up, because a
                        // new file has no earlier copy to keep.
                        if (!bNewFile)
                        {
                            SetupLog.Info("");

                            // The backup path is built from filename alone, without targetpath. A
                            // filename containing subfolders recreates them under the backup
                            // folder, as the next step does.
                            string targetBackupPath = Path.Combine(strMWHotFixBackupFolderOtherFile, filename);
                            // An existing backup is never overwritten. This keeps the first copy
                            // taken for this installed version, which is the pre-hotfix file,
                            // across reruns.
                            if (!File.Exists(targetBackupPath))
                            {
                                FileInfo fia = new FileInfo(targetBackupPath);
                                if (!fia.Directory.Exists)
                                {
                                    Directory.CreateDirectory(fia.Directory.FullName);
                                    SetupLog.Info("Created backup folder for " + fia.Directory.FullName);
                                }
                                if (File.Exists(targetFolder))
                                {
                                    try
                                    {
                                        File.Copy(targetFolder, targetBackupPath);
                                    }
                                    catch (Exception ex)
                                    {
                                        success = false;
                                        SetupLog.Fatal("Failed to back up " + targetFolder + Environment.NewLine + ex.Message);
                                        // A failed backup skips deploying that file, so the target
                                        // is never overwritten without a saved copy.
                                        continue;
                                    }
                                    SetupLog.Info("Backed up to " + targetBackupPath);
                                }
                                else
                                {
                                    SetupLog.Info(String.Format("Target does not have the file {0} - cannot backup.", targetFolder));
                                }
                            }
                            else
                            {
                                SetupLog.Info(String.Format("File {0} already exists - skipped the backup", targetFolder));
                            }

                        }

                        string srcFileToOverwrite = Path.Combine(strHotfixOtherFilePath, filename);
                        //only overwrite existing files not new files except file has newfile='true' attribute
                        try
                        {
                            // A file marked as existing is copied only when it is present at the
                            // target. A file marked newfile is copied whether or not a copy
                            // already exists there.
                            if ((!bNewFile && File.Exists(targetFolder)) || bNewFile)
                            {
                                //File has read-only file attribute during upgrade, we have to removed it before we can overwrite it.
                                if (File.Exists(targetFolder))
                                {
                                    File.SetAttributes(targetFolder, FileAttributes.Normal);
                                }
                                File.Copy(srcFileToOverwrite, targetFolder, true);
                                SetupLog.Info("Deployed file " + targetFolder);
                            }
                            else
                            {
                                SetupLog.Info("File does not exist - " + targetFolder);
                            }
                        }
                        catch (Exception ex)
                        {
                            success = false;
                            SetupLog.Fatal("Failed to overwrite " + targetFolder + Environment.NewLine + ex.Message);
                        }
                    }

                    //Update folders
                    xpath = string.Format(@"//root/folders/folder");
                    // Folder nodes need foldername, targetpath and newfolder. Here targetPath is
                    // the destination passed to CopyFolder as a whole, and foldername names only
                    // the source folder under PatchedOtherFile and the backup folder.
                    nodes = doc.SelectNodes(xpath);
                    foreach (XmlNode node in nodes)
                    {
                        string foldername = node.Attributes["foldername"].Value;
                        string targetPath = node.Attributes["targetpath"].Value;
                        bool bNewFolder = Convert.ToBoolean(node.Attributes["newfolder"].Value);
                        if (string.IsNullOrEmpty(targetPath) || targetPath.Equals(@"\"))
                        {
                            targetPath = this.MWInstallPath;
                        }
                        else
                        {
                            targetPath = Path.Combine(this.MWInstallPath, targetPath);
                        }

                        // For an existing folder, the whole targetPath is backed up into a backup
                        // subfolder named after foldername. If that backup subfolder already
                        // exists, the backup is taken as already done.
                        if (!bNewFolder)
                        {
                            SetupLog.Info("Backing up existing folder...");

                            string targetBackupPath = Path.Combine(strMWHotFixBackupFolderOtherFile, foldername);
                            if (!Directory.Exists(targetBackupPath))
                            {
                                // The backup folder is created before the target is checked. When
                                // the target is missing, an empty backup folder is left behind,
                                // and later runs treat it as an existing backup.
                                Directory.CreateDirectory(targetBackupPath);
                                SetupLog.Info("Created backup folder for " + targetBackupPath);

                                if (Directory.Exists(targetPath))
                                {
                                    string strError;
                                    // A failed folder copy clears the success flag and removes the
                                    // backup folder; the folder is not deployed and a rerun retries.
                                    if (SetupHelper.CopyFolder(targetPath, targetBackupPath, false, out strError))
                                    {
                                        SetupLog.Info("Backed up folder to " + targetBackupPath);
                                    }
                                    else
                                    {
                                        SetupLog.Fatal("Failed to backed up folder to " + targetBackupPath + Environment.NewLine + "Error: " + strError);
                                        success = false;
                                        Directory.Delete(targetBackupPath, true);
                                        continue;
                                    }
                                }
                                else
                                {
                                    SetupLog.Warn("Target folder does not exists, skipped backup " + targetPath);
                                }
                            }
                            else
                            {
                                SetupLog.Info("Backup folder already exists, no backup required for " + targetBackupPath);
                            }
                        }
                        string srcFileToOverwrite = Path.Combine(strHotfixOtherFilePath, foldername);
                        //only overwrite existing folders not new folders except folder has newfolder='true' attribute
                        try
                        {
                            // Marked-existing folders are deployed only when the target folder
                            // exists, and newfolder entries are always deployed. Otherwise the
                            // else branch only logs a warning and leaves success unchanged.
                            if ((!bNewFolder && Directory.Exists(targetPath)) || bNewFolder)
                            {
                                string strError;
                                if (SetupHelper.CopyFolder(srcFileToOverwrite, targetPath, false, out strError))
                                {
                                    SetupLog.Info("Deployed folder " + srcFileToOverwrite);

                                }
                                else
                                {
                                    success = false;
                                    SetupLog.Fatal("Failed to deploy folder from " + srcFileToOverwrite + " to " + targetPath + Environment.NewLine + "Error: " + strError);
                                }
                            }
                            else
                            {
                                SetupLog.Warn("Incorrect hotfix setting or folder does not exist - " + targetPath);
                            }

                        }
                        catch (Exception ex)
                        {
                            success = false;
                            SetupLog.Fatal("Failed to overwrite " + targetPath + Environment.NewLine + ex.Message);                            
                        }
                    }
                
                }
                
            }
            catch (Exception ex)
            {
                success = false;
                SetupLog.Fatal("UpdateOtherFiles exception " + ex.ToString());
            }

            return success;
        }

        /// <summary>
        /// Looks only at files directly inside HotfixCurrentDir joined with subFolderName. A
        /// missing folder gives false.
        /// </summary>
        public bool DoesFolderContainFiles(string subFolderName)
        {
            if (Directory.Exists(Path.Combine(this.HotfixCurrentDir, subFolderName)))
            {
                DirectoryInfo di = new DirectoryInfo(Path.Combine(this.HotfixCurrentDir, subFolderName));
                if (di.GetFiles().Length > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// GetCumulativeHotfixs fills this class: ClassName comes from the runOnceClass attribute, and
    /// Title already has the version appended.
    /// </summary>
    public class CumulativeHotfix 
    {
        public string ClassName { get; set; }
        public string Title { get; set; }
        public Version Version { get; set; }
    }


}
