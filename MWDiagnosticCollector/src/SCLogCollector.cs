/*
 * Finds the service-center monitor's log folder from its service registration and copies selected
 * files from it into a temporary folder. Unlike the base flow, Collect passes FilterFileNames and
 * VarName to the copy and stops there: it makes no zip, skips CleanUp and leaves OutputFileName
 * unchanged. IsSCMsiInstalled separately checks through WMI whether the matching MSI product is
 * installed.
 */
using System.Configuration;

namespace MWDiagnosticCollector.Collectors
{
    using log4net;
    using Microsoft.Win32;
    using System;
    using System.Reflection;

    internal class SCLogCollector : LogCollector
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Both values go unchanged to ZipUtil.CopyDirectory, where the base Collect passes null
        /// for both.
        /// </summary>
        public string FilterFileNames { get; set; }
        public string VarName { get; set; }
        public SCLogCollector()
        {
            this.Name = "SC";
        }

        public override string GetLogFolderPath()
        {
            var logPath = string.Empty;

            var regPath = @"SYSTEM\CurrentControlSet\Services\SCMonitor";
            using (var key = Registry.LocalMachine.OpenSubKey(regPath))
            {
                // Example: ImagePath "C:\SC\bin\SCMonitor.exe" with IsDebug false is lowercased,
                // its executable part becomes logs, and once the quotes are stripped the result is
                // c:\sc\logs\. Any other IsDebug value leaves the executable path in place.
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

        /// <summary>Copies the filtered logs of the monitoring service into the temporary folder.
        /// </summary>
        public override bool Collect()
        {
            logger.Info("Entering Collect()");
            LogFolderDir = GetLogFolderPath();
            logger.Info("Found log folder path: " + LogFolderDir);

            TempDir = GetTempDirName();

            // Exit codes 4 and 5 match the ones the base Collect sets for the same failures.
            if (!ZipUtil.CreateTempDirectory(TempDir))
            {
                Program.exitCode = 4;
                return false;
            }

            logger.Info("Temporary folder path: " + TempDir);

            if (!ZipUtil.CopyDirectory(LogFolderDir, TempDir, FilterFileNames, VarName))
            {
                Program.exitCode = 5;
                return false;
            }

            logger.Info("Leaving Collect()");
            return true;
        }

        public static bool IsSCMsiInstalled()
        {
            String scope = @"root\CIMV2";
            String query = "SELECT Name FROM Win32_Product WHERE Name = 'Managed Workplace Service Center'";
            bool  found = false;
            using (var managementObjectSearcher = new System.Management.ManagementObjectSearcher(scope, query))
            {
                using (var collection = managementObjectSearcher.Get())
                {
                    // Win32_Product lists MSI-installed products, so any match on the exact name
                    // in the query counts as installed.
                    if (collection.Count > 0)
                    {
                        found = true;
                    }
                }
            }

            return found;
        }

    }
}
