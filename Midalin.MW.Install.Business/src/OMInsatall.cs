/*
 * Uses WMI to find running processes whose command line contains "Level Platform", and kills those
 * whose command line also holds one of several markers. Matches without a marker are only logged.
 * Every failure is logged as a warning and never rethrown, so callers get no signal beyond the
 * log.
 */
using System;
using System.Linq;
using System.Management;
using System.Diagnostics;
using SetupLog = LANRITOR.Setup.SetupLog;

namespace Midalin.MW.Install.Business 
{
    public class OMInsatall
    {
        // uninstall might have issue if there is left-over process running...
        public static void CleanUpChildProcessesLaunchedByOM()
        {
            try
            {
                // The % wildcards match the phrase anywhere in the command line. Only ProcessID
                // and CommandLine are fetched.
                string strQuery = "select ProcessID, CommandLine " 
                                + " from Win32_Process where CommandLine like \"%Level Platform%\"";
                LANRITOR.Setup.SetupLog.Info(string.Format("Query = {0}.", strQuery));
                
                using (ManagementObjectSearcher objSearcher = new ManagementObjectSearcher(strQuery))
                using (ManagementObjectCollection colProcesses = objSearcher.Get())
                foreach (ManagementObject item in colProcesses)
                {
                    // Entries that lack either property are skipped, since without them there is
                    // no text to test and no ID to kill.
                    if (item["CommandLine"] == null || item["ProcessID"] == null)
                    {
                        continue;
                    }

                    string strCommandLine = Convert.ToString(item["CommandLine"]);
                    int iProcessId = Convert.ToInt32(item["ProcessID"]);

                    // Upper-casing makes the marker tests case-insensitive. For example, a command
                    // line containing ...\Bin\Monitors\x.exe matches BIN\MONITORS.
                    string strCommandLineUpper = strCommandLine.ToUpper();

                    bool IsMWService = strCommandLineUpper.Contains("REMCOM")
                        || strCommandLineUpper.Contains("ONSITE MANAGER\\SCRIPTS")
                        || strCommandLineUpper.Contains("BIN\\MONITORS")
                        || strCommandLineUpper.Contains("LPISCRIPTS")
                        || strCommandLineUpper.Contains("MWAUTOMATIONRUNNER");

                    if (IsMWService)
                    {
                        SetupLog.Warn(string.Format("CleanUpChildProcessesLaunchedByOM: Process found. ID = {0}. CommandLine = {1}.", iProcessId, strCommandLine));
                        
                        //some process might have already exited, so need to do the try-catch
                        try
                        {
                            // A failure to find or kill one process is logged in the catch below,
                            // and the loop goes on to the next process. The using block disposes
                            // the Process object either way.
                            using (Process sProcess = Process.GetProcessById(iProcessId))
                            if (sProcess != null)
                            {
                                // The kill is done by process ID, so other processes with the
                                // same image name are not affected.
                                sProcess.Kill();
                                SetupLog.Warn(string.Format("CleanUpChildProcessesLaunchedByOM: Successfully kill process {0}.", strCommandLine));
                            }
                        }
                        catch (Exception ex)
                        {
                            //failed to kill process
                            SetupLog.Warn(string.Format("CleanUpChildProcessesLaunchedByOM: failed to kill process {0}. Error = {1}.", iProcessId, ex.Message));
                        }
                    }
                    else
                    {
                        // The process matched the query but none of the markers, so it is left
                        // running.
                        SetupLog.Info(string.Format("Detected a MW process {0}.", strCommandLine));
                    }
                }
            }
            catch (Exception ex)
            {
                SetupLog.Warn("CleanUpChildProcessesLaunchedByOM() Exception: " + ex.ToString());
            }
        }
    }
}
