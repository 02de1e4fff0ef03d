/*
 * Points the inherited copy-and-zip flow, under the name SCWeb, at the web component's log folder.
 * In debug mode the folder comes from the monitor service's ImagePath. Otherwise it is the install
 * Path from the service-center install key with Logs appended. IsComponentInstalled checks for a
 * web.config under the registered web path.
 */
using System.Configuration;

namespace MWDiagnosticCollector.Collectors
{
    using Microsoft.Win32;
    using System.IO;

    internal class SCWebComponentLogCollector : LogCollector
    {
        public SCWebComponentLogCollector()
        {
            this.Name = "SCWeb";
        }

        public override string GetLogFolderPath()
        {
            var logPath = string.Empty;

            // Only "true" selects the debug branch; "false" or any other value reads the install
            // key.
            if (ConfigurationManager.AppSettings["IsDebug"].ToLower() == "true")
            {
                var regPath = @"SYSTEM\CurrentControlSet\Services\SCMonitor";
                using (var key = Registry.LocalMachine.OpenSubKey(regPath))
                {
                    logPath = key.GetValue("ImagePath").ToString();
                }


                logPath = logPath.ToLower().Replace(@"\debug\scmonitor.exe", @"\logs\");

                logPath = logPath.Replace("\"", "");

            }
            else
            {

                var regPath = @"SOFTWARE\Level Platforms\Managed Workplace\Service Center\Install";
                using (var key = Registry.LocalMachine.OpenSubKey(regPath))
                {
                    logPath = key.GetValue("Path").ToString();
                }

                // Example: a Path of C:\SC gives C:\SC\Logs, with no trailing separator.
                logPath = Path.Combine(logPath,"Logs");

            }

            return logPath;
        }

        public static bool IsComponentInstalled()
        {
            var regPath = @"SOFTWARE\Level Platforms\Managed Workplace\Service Center\Install\Web";
            using (var key = Registry.LocalMachine.OpenSubKey(regPath))
            {
                if (key != null)
                {
                    // True only when the PathSC value exists and a web.config file sits in that
                    // folder.
                    object val = key.GetValue("PathSC");
                    if (val != null)
                    {
                        if (File.Exists(Path.Combine(val.ToString(), @"web.config")))
                            return true;
                    }

                }
            }
           

            return false;
        }


    }
}
