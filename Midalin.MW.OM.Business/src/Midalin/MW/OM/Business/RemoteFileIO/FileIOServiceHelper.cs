/*
 * Provides static file-system helpers for the remote file service: granting the "Users" group full
 * control on a folder, clearing attributes, copying a folder tree, searching, deleting without
 * exceptions, and opening and closing a WNet connection. CopyDirectoryRecursively first collects
 * every file through GetDirectoryInfo, then rebuilds each file's relative folder under the target,
 * calling SetAcl on each folder it creates. The delete helpers and SetAcl turn failures into a
 * silent return or false, while the copy, search and attribute helpers let exceptions reach the
 * caller. ConnectToRemoteDevice returns the connection even when connecting fails, so callers must
 * check its state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using LANRITOR.NetworkTools.WNet;
using log4net;
using LANRITOR.Security;
using System.Threading;
using System.Security.Permissions;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Midalin.MW.OM.Business.RemoteFileIO
{
    public class FileIOServiceHelper
    {
        /// <summary>
        /// Set full access rights to all the users, for a given directory.
        ///  It is a workaround to an issue that we don't have the write access when
        /// the files are copied using the admin share with the privilege of
        /// domain\administrator or local administrator.
        /// </summary>
        public static bool SetAcl(string destinationDirectory)
        {


            // FullControl is the only right granted by both rules below; the empty value from the
            // constructor is overwritten at once.
            FileSystemRights fileSystemRights = new FileSystemRights();
            fileSystemRights = FileSystemRights.FullControl;

            try
            {
                // This first rule has no inheritance flags, so it covers the directory itself and
                // nothing beneath it.
                FileSystemAccessRule fileSystemRule = new FileSystemAccessRule("Users",
                fileSystemRights, InheritanceFlags.None, PropagationFlags.NoPropagateInherit, AccessControlType.Allow);

                DirectoryInfo dInfo = new DirectoryInfo(destinationDirectory);
                DirectorySecurity dSecurity = dInfo.GetAccessControl(AccessControlSections.Access);
                bool isModified = false;
                // Apply the change on the directory
                dSecurity.ModifyAccessRule(AccessControlModification.Set,
                    fileSystemRule, out isModified);
                // AccessControlModification.Set replaces the existing Allow rules for "Users" with
                // this one. If nothing changed, the method returns false before SetAccessControl,
                // so nothing is written to disk.
                if (!isModified)
                {
                    return false;
                }

                // Set access right of all the files under destinationDirectory
                InheritanceFlags iFlags = InheritanceFlags.ObjectInherit;
                // ContainerInherit plus ObjectInherit with InheritOnly makes the second rule reach
                // files and subfolders but not the directory itself; together with the first rule
                // both levels are covered.
                iFlags = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;

                fileSystemRule = new FileSystemAccessRule("Users",
                fileSystemRights, iFlags, PropagationFlags.InheritOnly, AccessControlType.Allow);
                isModified = false;
                // Add merges this rule with the one set above instead of replacing it.
                dSecurity.ModifyAccessRule(AccessControlModification.Add,
                    fileSystemRule, out isModified);
                if (!isModified)
                {
                    return false;
                }
                // Both rules exist only in dSecurity until this single write. Any exception, such
                // as a missing directory or no right to change the ACL, becomes false.
                dInfo.SetAccessControl(dSecurity);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Normal clears every other attribute as well (read-only, hidden, system), on the
        /// directory and its direct files. With recursively true it descends into each subfolder
        /// depth-first; exceptions propagate to the caller.
        /// </summary>
        public static void CleanReadonlyForDirectory(DirectoryInfo dirInfo, bool recursively)
        {
            dirInfo.Attributes = FileAttributes.Normal;
            foreach (FileInfo fInfo in dirInfo.GetFiles())
            {
                fInfo.Attributes = FileAttributes.Normal;
            }
            if (recursively)
            {
                foreach (DirectoryInfo subInfo in dirInfo.GetDirectories())
                {
                    CleanReadonlyForDirectory(subInfo, recursively);
                }
            }
        }

        public static string ConvertXMLDocToString(XmlDocument doc)
        {
            using (StringWriter text = new StringWriter())
            {
                using (XmlWriter xw = XmlWriter.Create(text))
                {
                    doc.WriteTo(xw);
                    // The flush is needed before reading the StringWriter, because the XmlWriter
                    // may still hold buffered output.
                    xw.Flush();

                    return text.GetStringBuilder().ToString();
                }
            }
        }

        /// <summary>
        /// filePath is split into a folder and a file-name pattern; for "D:\logs\*.log" the folder
        /// D:\logs is searched with pattern "*.log". Subfolders are not searched. With a date, only
        /// files whose LastAccessTime (local time) is at or before it are kept.
        /// </summary>
        public static string[] SearchFilesinDirectory(string filePath, DateTime? lastAccessTimeOlderThan=null)
        {
            string dir = Path.GetDirectoryName(filePath);
            string fileName = Path.GetFileName(filePath);
            if (lastAccessTimeOlderThan == null)
                return Directory.GetFiles(dir, fileName);

            //only query the files not touched in specific minutes
            List<string> files_re = new List<string>();
            foreach (string s in Directory.GetFiles(dir, fileName))
            {
                FileInfo fi = new FileInfo(s);
                if (fi.LastAccessTime <= lastAccessTimeOlderThan)
                    files_re.Add(s);
            }

            return files_re.ToArray();
        }
        /// <summary>
        /// Copy the files under given directory recursively.
        /// Create the folder structure on destination if needed.
        /// Set the full access right.
        /// </summary>
        public static void CopyDirectoryRecursively(string srcDir, string targetDir)
        {
            List<string> fileList = new List<string>();
            GetDirectoryInfo(new DirectoryInfo(srcDir), ref fileList);

            // A tree with no files anywhere returns before the target exists. Empty subfolders are
            // never recreated, since only file paths are collected.
            if (fileList.Count == 0)
                return;

            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
                // A false result from SetAcl does not stop the copy.
                SetAcl(targetDir);
            }

            foreach (string tempFile in fileList)
            {                
                string subRelDir = Path.GetDirectoryName(tempFile);//eg.  directoy_source/subdir_1
                // Strips the source root to get the relative folder. For srcDir "C:\src\" and file
                // "C:\src\a\b.txt", the root trims to "C:\src" (length 6), "C:\src\a" becomes
                // "\a", then "a", giving targetDir\a\b.txt. A file directly in srcDir yields "".
                subRelDir = subRelDir.Substring(Path.GetFullPath(srcDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Length);
                if (subRelDir.Length > 0 && subRelDir[0] == '\\')
                    subRelDir = subRelDir.Substring(1);
                string destFile = Path.Combine(targetDir, subRelDir, Path.GetFileName(tempFile));
                string destFilePath = Path.GetDirectoryName(destFile);
                if (!Directory.Exists(destFilePath))
                {
                   Directory.CreateDirectory(destFilePath);
                    SetAcl(destFilePath);
                }
                           
                // Existing files at the destination are overwritten.
                File.Copy(tempFile, destFile, true);
            }
        }
        /// <summary>
        /// Helper function: 
        /// Recursively get all the files under a directory. dir is the root directory for the folder structure
        /// fileList contains full path of all the files.
        /// </summary>      
        public static void GetDirectoryInfo(DirectoryInfo dir, ref List<string> fileList)
        {
            // Adds this folder's files before descending into its subfolders, so the list is
            // depth-first and holds full paths. The caller's list is extended, not cleared.
            FileInfo[] fiArr = dir.GetFiles();
            foreach (FileInfo fi in fiArr)
            {
                fileList.Add(fi.FullName);
            }
            DirectoryInfo[] diArr = dir.GetDirectories();
            foreach (DirectoryInfo di in diArr)
            {
                GetDirectoryInfo(di, ref fileList);
            }
        }

        public static void DeleteDirectoryRecursivelyWithNoExceptionCaught(string dir)
        {
            try
            {
                // Every exception, including a file in use or denied access, is swallowed, so the
                // caller cannot tell whether the folder is gone.
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
            catch (Exception)
            {    }
        }

        public static void DeleteFile(string fileToDelete)
        {
            try
            {
                // As with the folder delete, a missing file is a no-op and all exceptions are
                // swallowed.
                if (File.Exists(fileToDelete))
                    File.Delete(fileToDelete);
            }
            catch (Exception)
            {   }
        }

        public static WNetConnection ConnectToRemoteDevice(string targetDevice, string userName, string password, string resource)
        {
            WNetConnection netconn = new WNetConnection(userName, password, targetDevice, resource);

            // Whether Connect succeeded is not checked here. The object is returned either way,
            // and callers read IsConnected and ErrorCode.
            netconn.Connect();

            return netconn;
        }

        public static void DisconnectToRemoteDevice(WNetConnection conn)
        {
            // Disconnect is only called on a live connection, so passing a failed one is harmless.
            if (conn.IsConnected)
                conn.Disconnect();
        }
    }
}
