/*
 * Reads hotfix settings and deploys patched files and folders over an installed product root.
 * GetCumulativeHotfixTitles collects the value attributes of the add entries under
 * configuration/cumulativeHotfix in a given config file. UpdateOtherFiles reads a
 * PatchedOtherFiles.xml manifest from the PatchedOtherFiles folder beside the running setup. For
 * each listed file and then each listed folder, it first copies an existing target into a backup
 * tree under the root, then copies the patched version over it. The backup tree starts at the
 * public, writable HotfixBackupRootFolder field plus a subfolder given by the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Management;
using System.Linq;
using System.Security.Cryptography;
using LANRITOR.Common;
using LANRITOR.Setup;
using Microsoft.ApplicationBlocks.Data;


namespace Midalin.MW.Install.Business.Hotfix
{
    /// <summary>
    /// Holds only static members and no instance state.
    /// </summary>
    public class HotFixCommon
    {
        #region Public Methods
        
        /// <summary>
        /// Returns titles in document order, and an empty list when no entry matches.
        /// XmlDocument.Load throws if the file is missing or malformed, and an add element without
        /// a value attribute throws NullReferenceException, because the attribute indexer returns
        /// null.
        /// </summary>
        public static List<string> GetCumulativeHotfixTitles(string appConfigPath)
        {
            List<string> list = null;

            list = new List<string>();

            XmlDocument doc = new XmlDocument();
            doc.Load(appConfigPath);

            // The leading // matches a configuration element at any depth, not only as the
            // document root.
            string xpath = "//configuration/cumulativeHotfix/add";
            XmlNodeList nodes = doc.SelectNodes(xpath);
            foreach (XmlNode node in nodes)
            {
                list.Add(node.Attributes["value"].Value);
            }

            return list;
        }

        /// <summary>
        /// Deploys what PatchedOtherFiles.xml lists from the PatchedOtherFiles folder beside the
        /// setup. Returns false if any copy failed or an exception escaped. If the data file is
        /// absent, nothing is done and true is returned.
        /// </summary>
        public static bool UpdateOtherFiles(string strMWRootPath, string strBackupHotFixSubFolder)
        {
            // Starts true and is only ever set to false. A failed item is logged and the loop goes
            // on, so one bad entry does not stop the entries after it.
            bool blnResult = true;

            try
            {
                SetupLog.Info(string.Empty);
                SetupLog.Info("Starting to update files...");

                // currentDir ends up as the setup's PatchedOtherFiles subfolder. It holds both the
                // manifest and the payload and is reused below as the source of every copy.
                string currentDir = SetupHelper.GetCurrentDir();
                currentDir = Path.Combine(currentDir, "PatchedOtherFiles");

                string dataFile = Path.Combine(currentDir, "PatchedOtherFiles.xml");

                if (File.Exists(dataFile))
                {
                    // Backup the folder
                    string backupFolder = Path.Combine(strMWRootPath, HotfixBackupRootFolder);
                    // Builds <root>\HotFixBackup\<subfolder>\PatchedOtherFiles one level at a
                    // time. backupFolder ends at the deepest level, which both the file and folder
                    // backups share.
                    if (!Directory.Exists(backupFolder))
                    {
                        Directory.CreateDirectory(backupFolder);
                    }

                    backupFolder = Path.Combine(backupFolder, strBackupHotFixSubFolder);
                    if (!Directory.Exists(backupFolder))
                    {
                        Directory.CreateDirectory(backupFolder);
                    }

                    backupFolder = Path.Combine(backupFolder, "PatchedOtherFiles");
                    if (!Directory.Exists(backupFolder))
                    {
                        Directory.CreateDirectory(backupFolder);
                    }

                    XmlDocument doc = new XmlDocument();
                    doc.Load(dataFile);

                    // patch the files
                    string xpath = "//root/files/file";
                    XmlNodeList fileNodes = doc.SelectNodes(xpath);
                    foreach (XmlNode fileNode in fileNodes)
                    {
                        // A missing filename, targetpath or newfile attribute throws here. The
                        // outer handler catches it and returns false, skipping the remaining files
                        // and all folders.
                        string filename = fileNode.Attributes["filename"].Value;
                        string targetPath = fileNode.Attributes["targetpath"].Value;
                        // Convert.ToBoolean accepts only true or false, in any letter case. Any
                        // other text throws FormatException into the outer handler.
                        bool newFile = Convert.ToBoolean(fileNode.Attributes["newfile"].Value);
                        // An empty targetpath or "\" means the file goes straight under the root. For
                        // example, targetpath "bin" with filename "a.dll" gives <root>\bin\a.dll.
                        if (String.IsNullOrEmpty(targetPath) || targetPath.Equals(@"\"))
                        {
                            targetPath = strMWRootPath;
                        }
                        else
                        {
                            targetPath = Path.Combine(strMWRootPath, targetPath);
                        }
                        targetPath = Path.Combine(targetPath, filename);

                        //  Back up the old file before deploy the new one...
                        if (!newFile)
                        {
                            SetupLog.Info(string.Empty);

                            // Backup the file before deployment if it is an existing one
                            string toBackup = Path.Combine(backupFolder, filename);
                            // The backup slot is backupFolder plus filename, without targetpath,
                            // so the filename alone picks the slot. An existing backup is kept, so
                            // running the hotfix again does not replace the saved original with an
                            // already patched copy.
                            if (!File.Exists(toBackup))
                            {
                                // filename may include subfolders, such as bin\a.dll. The backup's
                                // own parent directory is therefore created when it is absent.
                                FileInfo backupFileInfo = new FileInfo(toBackup);

                                if (!backupFileInfo.Directory.Exists)
                                {
                                    Directory.CreateDirectory(backupFileInfo.Directory.FullName);
                                    SetupLog.Info("Created backup folder for " + backupFileInfo.Directory.FullName);
                                }

                                if (File.Exists(targetPath))
                                {
                                    try
                                    {
                                        // The copy does not overwrite, which holds because the
                                        // slot was checked to be empty above.
                                        File.Copy(targetPath, toBackup);
                                    }
                                    catch (Exception exc)
                                    {
                                        blnResult = false;
                                        SetupLog.Fatal("Failed to back up " + targetPath + Environment.NewLine + exc.Message);
                                        // continue skips deployment, so a file whose original
                                        // could not be saved is left untouched.
                                        continue;
                                    }

                                    SetupLog.Info("Backed up to " + toBackup);
                                }
                                else
                                {
                                    SetupLog.Info("Skipped backup (file does not exist) - " + targetPath);
                                }
                            }
                            else
                            {
                                SetupLog.Info("Skipped backup for " + targetPath);
                            }
                        }

                        // Eventually deploy the hotfixed file
                        string filePath = Path.Combine(currentDir, filename);
                        try
                        {
                            // Reduces to newFile || File.Exists(targetPath). A new-file entry is
                            // always copied, and an existing-file entry only if its target is
                            // present. For example, newfile=false with no target only logs "File
                            // does not exist" and leaves blnResult true.
                            if ((!newFile && File.Exists(targetPath)) || newFile)
                            {
                                // Make sure it is not a read-only file
                                if (File.Exists(targetPath))
                                {
                                    File.SetAttributes(targetPath, FileAttributes.Normal);
                                }
                                // Overwrite is on, and attributes were reset above, because
                                // File.Copy fails on a read-only destination. A failure is caught
                                // below, marks the run failed and moves on to the next entry.
                                File.Copy(filePath, targetPath, true);

                                SetupLog.Info("Overwrote " + targetPath);
                            }
                            else
                            {
                                SetupLog.Info("File does not exist - " + targetPath);
                            }
                        }
                        catch (Exception exc)
                        {
                            blnResult = false;
                            SetupLog.Fatal("Failed to overwrite " + targetPath + Environment.NewLine + exc.Message);
                        }
                    }


                    // Patch the directories
                    xpath = "//root/folders/folder";
                    XmlNodeList folderNodes = doc.SelectNodes(xpath);
                    // Folder entries run after every file entry, with the same root and backup
                    // rules. targetPath is used as it is, without folderName added. folderName
                    // only names the payload folder under currentDir and the backup folder.
                    foreach (XmlNode folderNode in folderNodes)
                    {
                        string folderName = folderNode.Attributes["foldername"].Value;
                        string targetPath = folderNode.Attributes["targetpath"].Value;
                        bool newFolder = Convert.ToBoolean(folderNode.Attributes["newfolder"].Value);

                        if (String.IsNullOrEmpty(targetPath) || targetPath.Equals(@"\"))
                        {
                            targetPath = strMWRootPath;
                        }
                        else
                        {
                            targetPath = Path.Combine(strMWRootPath, targetPath);
                        }

                        // Back up the old folder before deploy the new one...
                        if (!newFolder)
                        {
                            SetupLog.Info("Backing up existing folder...");

                            // Backup the folder before deployment if it is an existing one
                            string toBackup = Path.Combine(backupFolder, folderName);
                            // An existing backup folder means an earlier run already saved the
                            // original, so it is left as is. The folder is created before the
                            // copy and removed again if the copy fails, so the next run retries.
                            if (!Directory.Exists(toBackup))
                            {
                                Directory.CreateDirectory(toBackup);

                                SetupLog.Info("Created backup folder for " + toBackup);

                                // When the target folder is absent, the empty backup folder made
                                // above stays in place. A later run therefore finds it and skips
                                // the backup for this entry.
                                if (Directory.Exists(targetPath))
                                {
                                    string err;

                                    if (SetupHelper.CopyFolder(targetPath, toBackup, false, out err))
                                    {
                                        SetupLog.Info("Backed up folder to " + toBackup);
                                    }
                                    else
                                    {
                                        SetupLog.Fatal("Failed to backed up folder to " + toBackup + Environment.NewLine + "Error: " + err);
                                        blnResult = false;
                                        Directory.Delete(toBackup, true);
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
                                SetupLog.Info("Backup folder already exists, no backup required for " + toBackup);
                            }
                        }

                        // Eventually deploy the hotfixed folder
                        string folderPath = Path.Combine(currentDir, folderName);
                        try
                        {
                            // Same rule as for files: deploy when newfolder is true or when the
                            // target folder exists.
                            if ((!newFolder && Directory.Exists(targetPath)) || newFolder)
                            {
                                string err;

                                // A false return is logged with err and marks the run failed.
                                // Exceptions fall to the catch below, and in both cases the next
                                // entry is still processed.
                                if (SetupHelper.CopyFolder(folderPath, targetPath, false, out err))
                                {
                                    SetupLog.Info("Deployed folder " + folderPath);
                                }
                                else
                                {
                                    blnResult = false;
                                    SetupLog.Fatal("Failed to deploy folder from " + folderPath + " to " + targetPath + Environment.NewLine + "Error: " + err);
                                }
                            }
                            else
                            {
                                SetupLog.Warn("Incorrect hotfix setting or folder does not exist - " + targetPath);
                            }
                        }
                        catch (Exception exc)
                        {
                            blnResult = false;
                            SetupLog.Fatal("Failed to overwrite " + targetPath + Environment.NewLine + exc.Message);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors outside the per-item try blocks end up here and stop the run, so any
                // entries not yet reached are not processed. These include loading the manifest,
                // missing or invalid attributes, and creating or deleting backup folders.
                blnResult = false;
                SetupLog.Fatal("UpdateOtherFiles exception " + exc.ToString());
            }

            return blnResult;
        }

        #endregion

        #region Public members
        /// <summary>
        /// A public, writable static. Its value at the time UpdateOtherFiles runs decides the name
        /// of the backup root under the product folder.
        /// </summary>
        public static string HotfixBackupRootFolder = "HotFixBackup";
        #endregion
    }
}
