/*
 * Uses a WMI query on Win32_Process to find running processes whose command line contains "Level
 * Platform". Of those, it kills each one whose command line also holds one of several tool or
 * script markers. Matching processes without a marker are only logged. Each kill is tried on its
 * own, and errors from the query, the enumeration or any kill are logged as warnings, so the
 * method always returns normally.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Data.SqlClient;
using System.ServiceProcess;

using Microsoft.ApplicationBlocks.Data;

using LANRITOR.Common;
using LANRITOR.Setup;

namespace Midalin.MW.Install.Business
{ 
    public class OMInstall
    {
        // Ensure all child processes spanned by OM are completely terminated
        public static void CleanUpChildProcessesLaunchedByOM()
        {
            try
            {
                // In WQL, LIKE with % on both sides matches the text anywhere in the command line.
                // The doubled quotes inside the verbatim string produce the quoted literal.
                string query = @"select ProcessID, CommandLine " +
                               @" from Win32_Process" +
                               @" where CommandLine like ""%Level Platform%""";

                SetupLog.Info(string.Format("Query = {0}.", query));

                // Both the searcher and the result collection are disposed when the loop ends or
                // when an exception leaves it.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
                using (ManagementObjectCollection processList = searcher.Get())

                foreach (ManagementObject managementProcess in processList)
                {
                    // Processes whose CommandLine or ProcessID comes back null are skipped, since
                    // neither the marker test nor the kill can run without them.
                    if ((managementProcess["CommandLine"] != null) && (managementProcess["ProcessID"] != null))
                    {
                        string commandLine = Convert.ToString(managementProcess["CommandLine"]);
                        int processId = Convert.ToInt32(managementProcess["ProcessID"]);

                        // Upper-casing makes the marker match case-insensitive, so a path like
                        // "lanritorScripts" still counts.
                        string commandLineInUpperCase = commandLine.ToUpper();
                        // Any one marker is enough. For example, a command line ending in "\OnSite
                        // Manager\Scripts\check.vbs" upper-cases to contain "ONSITE
                        // MANAGER\SCRIPTS" and is killed. In these C# literals "\\" is a single
                        // backslash, so the markers match Windows paths.
                        bool needProcessKill = commandLineInUpperCase.Contains("LIGHTTPD")
                                                || commandLineInUpperCase.Contains("PAEXEC")
                                                || commandLineInUpperCase.Contains("REMCOM")
                                                || commandLineInUpperCase.Contains("ONSITE MANAGER\\SCRIPTS")
                                                || commandLineInUpperCase.Contains("BIN\\MONITORS")
                                                || commandLineInUpperCase.Contains("LPISCRIPTS")
                                                || commandLineInUpperCase.Contains("MWAUTOMATIONRUNNER")
                                                || commandLineInUpperCase.Contains("OMDESKTOP")
                                                || commandLineInUpperCase.Contains("REPORTMISSINGPATCHES");

                        if (needProcessKill)
                        {
                            SetupLog.Warn(string.Format("CleanUpChildProcessesLaunchedByOM: Process found. ID = {0}. CommandLine = {1}.", processId, commandLine));

                            // A process that exited after the query makes GetProcessById throw.
                            // This catch logs the failure, and the loop moves on to the next
                            // process.
                            try
                            {
                                using (Process process = Process.GetProcessById(processId))
                                if (process != null)
                                {
                                    // The kill targets only this process ID, not other processes
                                    // sharing its name.
                                    process.Kill();
                                    SetupLog.Warn(string.Format("CleanUpChildProcessesLaunchedByOM: Successfully kill process {0}.", commandLine));
                                }
                            }
                            catch (Exception ex)
                            {
                                SetupLog.Warn(string.Format("CleanUpChildProcessesLaunchedByOM: failed to kill process {0}. Error = {1}.", processId, ex.Message));
                            }
                        }
                        else
                        {
                            // Processes that match the query but carry no marker are left running.
                            SetupLog.Info(string.Format("Detected a MW process {0}.", commandLine));
                        }

                    }
                }    // foreach
            }
            catch (Exception e)
            {
                // Because the exception is caught here, callers never see an error from this
                // cleanup; only the log records it.
                SetupLog.Warn("CleanUpChildProcessesLaunchedByOM() Exception: " + e.ToString());
            }
        }
    }
}
