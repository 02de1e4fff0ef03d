/*
 * Copies installer logs into a fixed setup-logs folder under Program Files on the system drive and
 * returns that folder, so the inherited Collect copies and zips the copy under the name Setup. The
 * source is the MsiLogFileLocation registry value. When its folder is the known setup folder under
 * ProgramData, the whole tree is copied; otherwise only that one log file is. Without the value
 * nothing is copied, and the destination is returned as it stands, which may not exist.
 */
using log4net;
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;

namespace MWDiagnosticCollector.Collectors
{
    internal class SetupLogCollector : LogCollector
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public SetupLogCollector()
        {
            this.Name = "Setup";
        }

        public override string GetLogFolderPath()
        {
            string logPath = string.Empty;
            string msiLogFileLoc = null;

            RegistryKey setupLogLocationKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager\\Install");

            if (setupLogLocationKey != null)
            {
                object objTempPath = setupLogLocationKey.GetValue("MsiLogFileLocation");
                if (objTempPath != null)
                {
                    msiLogFileLoc = objTempPath.ToString();
                }
                // The key is opened without using, so it is disposed here once read; it is null
                // when the install key is absent.
                setupLogLocationKey.Dispose();
            }

            try
            {
                // If this throws, logPath stays empty and the destination begins at the root of
                // the current drive.
                logPath = Environment.GetEnvironmentVariable("SystemDrive");
            }
            catch (Exception e)
            {
                logger.Error("An error occurred retrieving environment variable." + e.Message);
            }

            string destLogPath = logPath + @"\Program Files\Level Platforms\LanritorSetupLogs\";

            if (!String.IsNullOrEmpty(msiLogFileLoc))
            {
                string sourceLogPath = System.IO.Path.GetDirectoryName(msiLogFileLoc);

                // The folders are compared as full paths, ignoring case under current-culture
                // rules.
                if (string.Equals(Path.GetFullPath(sourceLogPath), Path.GetFullPath(Path.Combine(logPath, @"\ProgramData\Obsavio RMM\Device Manager\Setup")), StringComparison.CurrentCultureIgnoreCase))
                {
                    //Copy all the files & Replaces any files with the same name
                    string[] logFiles =
                    Directory.GetFiles(sourceLogPath, "*.*", SearchOption.AllDirectories);
                    foreach (string logFileName in logFiles)
                    {
                        // Rebuilds each path under the destination. File.Copy does not create the
                        // folders it needs, so they are created first.
                        string destFileName = logFileName.Replace(sourceLogPath, destLogPath);
                        Directory.CreateDirectory(Path.GetDirectoryName(destFileName));
                        File.Copy(logFileName, destFileName, true);
                    }
                }
                else
                {
                    // CreateDirectory does nothing when the folder exists, and Copy overwrites a
                    // file of the same name, so a rerun refreshes the copied log.
                    Directory.CreateDirectory(destLogPath);
                    File.Copy(msiLogFileLoc, Path.Combine(destLogPath, Path.GetFileName(msiLogFileLoc)), true);
                }


            }

            return destLogPath;
        }
    }
}
