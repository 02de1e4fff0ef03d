/*
 * Extracts archives by running the 7z.exe that sits in the application's directory as a hidden
 * process, with one method per archive type. Each method accepts only its own extension, compared
 * case-insensitively, and builds an extraction command that keeps folder paths and overwrites
 * existing files without prompting.
 */
using System;
using LANRITOR.Common;
using System.IO;
using System.Windows.Media.Animation;
using LANRITOR.Setup;
using LANRITOR.DataAccess.Sql;
using Midalin.MW.Install.Business;


namespace MWInstallManager
{
    class Unzip
    {
        public static bool Unzip_7z(string strFileName, string strOutputdir)
        {
            bool bOK = true;
			string strExeDir = SetupHelper.GetCurrentDir();
            string str7ZFile = Path.Combine(strExeDir, "7z.exe");
            // A relative name resolves against the executable's directory, so "pkg.7z" becomes
            // "<exeDir>\pkg.7z"; Path.Combine keeps an absolute name as given.
            string strFullFileName = Path.Combine(strExeDir, strFileName);

            FileInfo fi = new FileInfo(strFileName);
            string strArg = "";
            if (fi.Extension.Equals(".7z", StringComparison.OrdinalIgnoreCase))
            {
                // The x command extracts with folder paths, -r recurses, -aoa overwrites all
                // existing files, -y answers yes to prompts and -o sets the output folder.
                strArg = string.Format("x \"{0}\" -t7z -r -aoa -y -o\"{1}\"", strFullFileName, strOutputdir);
            }
            else
            {
                return false;
            }

            SetupHelper.StartHiddenPocess(str7ZFile, strArg, strExeDir);

            // A true result means only that the extension matched and the process was launched.
            return bOK;
        }
      
        public static bool Unzip_zip(string strFileName, string strOutputdir)
        {
            bool bOK = true;
			string strExeDir = SetupHelper.GetCurrentDir();
            string str7ZFile = Path.Combine(strExeDir, "7z.exe");
            string strFullFileName = Path.Combine(strExeDir, strFileName);

            FileInfo fi = new FileInfo(strFileName);
            string strArg = "";
            if (fi.Extension.Equals(".zip", StringComparison.OrdinalIgnoreCase))
            {
                strArg = string.Format("x \"{0}\" -tzip -r -aoa -y -o\"{1}\"", strFullFileName, strOutputdir);
            }
            else
            {
                return false;
            }
        
            SetupHelper.StartHiddenPocess(str7ZFile, strArg, strExeDir);

            return bOK;
        }
      
        public static string GetUnzipFolder()
        {
			string strExeDir = SetupHelper.GetCurrentDir();
            return Path.Combine(SetupHelper.GetCurrentDir(), "unzip");
        }
    }
}
