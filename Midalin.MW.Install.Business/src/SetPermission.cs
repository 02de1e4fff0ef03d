/*
 * Gives an account full control over a folder tree or a registry key. GrantFullPermissionForFolder
 * works through security descriptors: it adds an inheritable GENERIC_ALL allow entry to the
 * folder's DACL, then to each file directly in it, then calls itself for each subfolder.
 * GrantFullPermissionForFolderUsingIcaclsTool gets the same grant from one recursive icacls.exe
 * run, and SetRegistryKeyFullPermissions hands the registry case to SecurityDescriptor. The
 * methods are independent and need no call order.
 */
using LANRITOR.Security;
using LANRITOR.Setup;
using System;
using System.IO;

namespace Midalin.MW.Install.Business
{
    public class SetPermission
    {
        /// <summary>
        /// Method to give everyone Full Perms for a specific folder.
        /// </summary>
        /// <param name="folderName">Absolute patch of folder.</param>
        /// <param name="accountName">account name.</param>
        public static void GrantFullPermissionForFolder(string folderName, string accountName)
        {
            if (Directory.Exists(folderName))
            {
                // The name goes unchanged into the Sid constructor, so callers must pass whatever
                // form Sid accepts.
                string accountSID = accountName;

                using (SecurityDescriptor sd = SecurityDescriptor.GetFileSecurity(folderName))
                {
                    Dacl dacl = sd.Dacl;
                    // The object-inherit and container-inherit flags make the entry also apply to
                    // files and subfolders created under this folder later.
                    dacl.AddAce(new AceAccessAllowed(new Sid(accountSID), AccessType.GENERIC_ALL, AceFlags.OBJECT_INHERIT_ACE | AceFlags.CONTAINER_INHERIT_ACE));
                    sd.SetDacl(dacl);

                    int hr = SecurityDescriptor.SetFileSecurity(folderName, SECURITY_INFORMATION.DACL_SECURITY_INFORMATION, sd);

                    // A result of 0 is treated as failure, in the manner of Win32 BOOL results.
                    if (hr == 0)
                    {
                        SetupLog.Fatal("Failed to grant Everyone full permission to " + folderName);
                    }
                }

                DirectoryInfo folderInfo = new DirectoryInfo(folderName);
                FileInfo[] fileNames = folderInfo.GetFiles();

                // Existing files are updated one at a time here rather than relying on the
                // folder's new entry reaching them.
                foreach (FileInfo fileInfo in fileNames)
                {
                    using (SecurityDescriptor sd = SecurityDescriptor.GetFileSecurity(fileInfo.FullName))
                    {
                        Dacl dacl = sd.Dacl;
                        dacl.AddAce(new AceAccessAllowed(new Sid(accountSID), AccessType.GENERIC_ALL, AceFlags.OBJECT_INHERIT_ACE | AceFlags.CONTAINER_INHERIT_ACE));
                        sd.SetDacl(dacl);

                        int hr = SecurityDescriptor.SetFileSecurity(fileInfo.FullName, SECURITY_INFORMATION.DACL_SECURITY_INFORMATION, sd);

                        if (hr == 0)
                        {
                            SetupLog.Fatal("Failed to grant Everyone full permission to " + fileInfo.FullName);
                        }
                    }
                }

                DirectoryInfo[] folderNames = folderInfo.GetDirectories();

                // Depth-first recursion: each subfolder repeats the folder, file and subfolder
                // steps, and a folder with no subfolders ends its branch.
                foreach (DirectoryInfo subFolderInfo in folderNames)
                {
                    GrantFullPermissionForFolder(subFolderInfo.FullName, accountName);
                }
            }
            else
            {
                SetupLog.Fatal("Folder does not exist - failed to grant Everyone full permission to " + folderName);
            }
        }

        /// <summary>
        /// Method to give everyone Full Perms for a specific folder using icacls.exe tool.
        /// </summary>
        /// <param name="folderName">Absolute patch of folder.</param>
        /// <param name="accountName">account name: Everyone.</param>
        public static void GrantFullPermissionForFolderUsingIcaclsTool(string folderName, string accountName)
        {
            // Path.Combine throws ArgumentNullException if the windir variable is not set.
            string icaclsExePath = Environment.GetEnvironmentVariable("windir");
            icaclsExePath = Path.Combine(icaclsExePath, "system32");
            icaclsExePath = Path.Combine(icaclsExePath, "icacls.exe");
            // /T recurses, /Q suppresses success messages and (OI)(CI)F grants inheritable full
            // control. Quotes are removed from the account name and null becomes empty, so the
            // grant stays one quoted token; for C:\Data and Everyone the arguments are "C:\Data"
            // /Q /t /grant "Everyone:(OI)(CI)F".
            string icaclsExeArguments = string.Format(@"""{0}"" /Q /t /grant ""{1}:(OI)(CI)F""", folderName, (accountName ?? string.Empty).Replace("\"", string.Empty));

            SetupHelper.StartHiddenProcessWithStandardOutputToSetupLog(icaclsExePath, icaclsExeArguments, "", false, true);
        }

        /// <summary>
        /// Method to give everyone Full Perms for a specific registry key.
        /// </summary>
        /// <param name="registryPathName">Absolute patch of registry key.</param>
        /// <param name="accountName">account name.</param>
        public static void SetRegistryKeyFullPermissions(string registryPathName, string accountName)
        {
            SecurityDescriptor.SetRegistryKeyFullPermissions(registryPathName, accountName);
        }
    }
}
