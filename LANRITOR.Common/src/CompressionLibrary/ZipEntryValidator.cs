using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace LANRITOR.Common.ZipUtils
{
    public static class ZipEntryValidator
    {
        /// <summary>
        /// Throws before anything is written when an entry of the archive would land outside
        /// targetFolder (an absolute name or one that climbs out with ..).
        /// </summary>
        public static void ValidateZipEntries(byte[] zipData, string targetFolder, string password)
        {
            string root = Path.GetFullPath(targetFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            using (MemoryStream stream = new MemoryStream(zipData))
            using (ZipInputStream zip = new ZipInputStream(stream))
            {
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Password = password;
                }
                ZipEntry entry;
                while ((entry = zip.GetNextEntry()) != null)
                {
                    string target = Path.GetFullPath(Path.Combine(root, entry.Name));
                    if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new InvalidDataException("The archive entry " + entry.Name + " is outside the target folder.");
                    }
                }
            }
        }
    }
}
