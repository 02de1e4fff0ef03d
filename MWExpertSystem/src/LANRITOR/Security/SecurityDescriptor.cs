using System.IO;
using System.Security.AccessControl;

namespace LANRITOR.Security
{
    public static class SecurityDescriptor
    {
        /// <summary>
        /// Grants the account read and write access (modify) to the folder, inherited by the files
        /// and folders below it.
        /// </summary>
        public static void SetFolerSecurity(string path, string account)
        {
            DirectoryInfo folder = new DirectoryInfo(path);
            DirectorySecurity security = folder.GetAccessControl();
            security.AddAccessRule(new FileSystemAccessRule(account, FileSystemRights.Modify,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
            folder.SetAccessControl(security);
        }
    }
}
