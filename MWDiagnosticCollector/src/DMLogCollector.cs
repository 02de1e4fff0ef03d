/*
 * Locates the expert-system service's log folder from its service registration, so the inherited
 * Collect can copy and zip it under the name DM. The folder comes from the service's ImagePath.
 * The IsDebug app setting decides whether the debug or the bin executable part is the one swapped
 * for a logs folder.
 */
using System.Configuration;

namespace MWDiagnosticCollector.Collectors
{
    using Microsoft.Win32;

    internal class DMLogCollector:LogCollector
    {
        public DMLogCollector()
        {
          this.Name = "DM";
        }       

        /// <summary>
        /// Turns the service ImagePath, such as "c:\x\bin\mwexpertsystem.exe", into "c:\x\logs\";
        /// if the key is missing the path is empty; if IsDebug or ImagePath is absent, this throws.
        /// </summary>
        public override string GetLogFolderPath()
        {
            var logPath = string.Empty;
            var regPath = @"SYSTEM\CurrentControlSet\Services\MWExpertSystem";
            using (var key = Registry.LocalMachine.OpenSubKey(regPath))
            {
                if (key == null)
                {
                    return logPath;
                }
                string scPath = key.GetValue("ImagePath").ToString();
                if (!string.IsNullOrEmpty(scPath))
                {
                    if (ConfigurationManager.AppSettings["IsDebug"].ToLower() == "true")
                    {
                        // The path is lowercased before the replace, so the match does not depend
                        // on how the registry cases it; the returned path is therefore lowercase.
                        // An IsDebug value other than true or false skips both replacements, and
                        // only the quotes are stripped from the executable path.
                        scPath = scPath.ToLower().Replace(@"\debug\mwexpertsystem.exe", @"\logs\");
                    }
                    else if (ConfigurationManager.AppSettings["IsDebug"].ToLower() == "false")
                    {
                        scPath = scPath.ToLower().Replace(@"\bin\mwexpertsystem.exe", @"\logs\");
                    }
                }
                logPath = scPath.Replace("\"", "");
            }
            return logPath;
        }
    }
}
