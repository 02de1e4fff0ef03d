/*
 * Finds the OM log folder from the MWExpertSystem service entry in the registry: the executable
 * path in ImagePath is rewritten to a sibling logs folder, chosen by the IsDebug app setting, and
 * returned with quotes removed.
 */
using System.Configuration;

namespace MWDiagnosticCollector.Collectors
{
    using Microsoft.Win32;

    internal class OMLogCollector : LogCollector
    {        
        public OMLogCollector()
        {
            this.Name = "OM";
        }      

        /// <summary>
        /// Uses the same MWExpertSystem service path as the DM collector; only Name, and so the
        /// temp folder and zip name, differ.
        /// </summary>
        public override string GetLogFolderPath()
        {
            var logPath = string.Empty;
            var regPath = @"SYSTEM\CurrentControlSet\Services\MWExpertSystem";
            using (var key = Registry.LocalMachine.OpenSubKey(regPath))
            {
                if (key == null)
                {
                    // With no service key the result is an empty string rather than an exception.
                    return logPath;
                }
                string scPath = key.GetValue("ImagePath").ToString();
                if (!string.IsNullOrEmpty(scPath))
                {
                    // "true" expects the executable under \debug\ and "false" under \bin\; any
                    // other value leaves the path unchanged and in its original case, and a
                    // missing setting throws.
                    if (ConfigurationManager.AppSettings["IsDebug"].ToLower() == "true")
                    {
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
