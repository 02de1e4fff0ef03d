/*
 * Computes SHA-256 or SHA-1 digests of a file or stream and returns them as uppercase hex with no
 * separators. The file methods open the file read-only with FileShare.ReadWrite, so a file that
 * other processes still have open for writing can be hashed.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Midalin.MW.Business.Automation
{
    public class FileHashProvider
    {
        public static string GetSHA256HashFromFile(string filePath)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return GetSHA256HashFromStream(fs);
            }
        }

        public static string GetSHA256HashFromStream(Stream stream)
        {
            using (SHA256 sha256 = new SHA256CryptoServiceProvider())
            {
                // BitConverter gives "AB-01-FF" and removing the dashes leaves "AB01FF", which is
                // 64 characters for SHA-256. The stream is hashed from its current position to its
                // end.
                return BitConverter.ToString(sha256.ComputeHash(stream)).Replace("-", "");
            }
        }

        public static string GetSHA1HashFromFile(string filePath)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var sha1 = new SHA1CryptoServiceProvider())
                {
                    return BitConverter.ToString(sha1.ComputeHash(fs)).Replace("-", "");
                }
            }
        }
    }
}
