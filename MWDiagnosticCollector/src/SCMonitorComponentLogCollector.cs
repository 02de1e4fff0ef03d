/*
 * Collects the same monitor log folder as the SC collector, but through the inherited copy, zip
 * and clean-up flow under the name SCMonitor. IsComponentInstalled reports whether the monitor
 * executable exists on disk, without reading the service registration.
 */
using log4net;
using Microsoft.Win32;
using System.Configuration;
using System.IO;

namespace MWDiagnosticCollector.Collectors
{
    public class SCMonitorComponentLogCollector : LogCollector
    {
       
        public SCMonitorComponentLogCollector()
        {
            this.Name = "SCMonitor";
        }

        public override string GetLogFolderPath()
        {
            var logPath = string.Empty;

            var regPath = @"SYSTEM\CurrentControlSet\Services\SCMonitor";
            using (var key = Registry.LocalMachine.OpenSubKey(regPath))
            {
                // The path is derived as in the SC collector: lowercase the ImagePath, swap the
                // debug or bin executable part for logs according to IsDebug, then strip the
                // quotes.
                string scPath = key.GetValue("ImagePath").ToString();
                if (!string.IsNullOrEmpty(scPath))
                {
                    if (ConfigurationManager.AppSettings["IsDebug"].ToLower() == "true")
                    {
                        scPath = scPath.ToLower().Replace(@"\debug\scmonitor.exe", @"\logs\");
                    }
                    else if (ConfigurationManager.AppSettings["IsDebug"].ToLower() == "false")
                    {
                        scPath = scPath.ToLower().Replace(@"\bin\scmonitor.exe", @"\logs\");
                    }
                }
                logPath = scPath.Replace("\"", "");
            }
            
            return logPath;
            
        }

        public static bool IsComponentInstalled()
        {
            var regPath = @"SOFTWARE\Level Platforms\Managed Workplace\Service Center\Install\WinService";
            using (var key = Registry.LocalMachine.OpenSubKey(regPath))
            {
                // A missing key, a missing Path value or no bin\SCMonitor.exe beneath that path
                // each give false.
                if (key != null)
                {
                    object val = key.GetValue("Path");
                    if (val != null)
                    {
                        if (File.Exists(Path.Combine(val.ToString(), @"bin\SCMonitor.exe")))
                            return true;
                    }

                }
            }
           

            return false;
        }
    }
}
