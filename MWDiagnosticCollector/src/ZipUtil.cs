using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using log4net;

namespace MWDiagnosticCollector
{
    /// <summary>
    /// Temporary folder, copy and zip steps of the collectors; each returns false on failure and
    /// logs why.
    /// </summary>
    public static class ZipUtil
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>Creates the folder empty, removing what an earlier run left in it.</summary>
        public static bool CreateTempDirectory(string dir)
        {
            try
            {
                CleanUp(dir);
                Directory.CreateDirectory(dir);
                return true;
            }
            catch (Exception ex)
            {
                logger.Error("Cannot create temporary folder " + dir + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Copies the source tree into the destination. A filter is a ';'-separated list of file
        /// name patterns, in which varName, when given, stands for any text.
        /// </summary>
        public static bool CopyDirectory(string source, string destination, string filter, string varName)
        {
            try
            {
                var patterns = String.IsNullOrEmpty(filter) ? new[] { "*" } :
                    filter.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => String.IsNullOrEmpty(varName) ? p : p.Replace(varName, "*")).ToArray();
                string root = Path.GetFullPath(source).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                foreach (string file in patterns.SelectMany(p => Directory.GetFiles(root, p, SearchOption.AllDirectories)).Distinct())
                {
                    string target = Path.Combine(destination, file.Substring(root.Length));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target, true);
                }
                return true;
            }
            catch (Exception ex)
            {
                logger.Error("Cannot copy " + source + " to " + destination + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>Zips the folder into &lt;name&gt;.zip beside it; fileName is that bare file name.</summary>
        public static bool CreateZipFile(string name, string dir, out string fileName)
        {
            fileName = name + ".zip";
            string zip = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar)), fileName);
            try
            {
                if (File.Exists(zip))
                    File.Delete(zip);
                ZipFile.CreateFromDirectory(dir, zip);
                return true;
            }
            catch (Exception ex)
            {
                logger.Error("Cannot create " + zip + ": " + ex.Message);
                return false;
            }
        }

        public static void CleanUp(string dir)
        {
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }
    }
}
