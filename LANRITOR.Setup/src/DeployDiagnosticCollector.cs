using System;
using System.IO;
using System.Security.Principal;
using System.Threading;

namespace LANRITOR.Setup
{
    /// <summary>
    /// Redeploys the diagnostic collector under the install location: stops any running copy,
    /// empties its folder, then unpacks a fresh zip into it with 7z.
    /// </summary>
    public class DeployDiagnosticCollector
    {
        private string InstallationLocation
        {
            get;
            set;
        }

        private string DiagnosticCollectorPath
        {
            get;
            set;
        }

        private bool IsSC
        {
            get;
            set;
        }

        public DeployDiagnosticCollector(string mwInstallationPath)
        {
            InstallationLocation = mwInstallationPath;
            // Every update extracts here, so this folder is wiped and rebuilt on each call.
            DiagnosticCollectorPath = System.IO.Path.Combine(InstallationLocation, "MWDiagnosticCollector");
        }

        /// <summary>
        /// Update diagnostic collector for SC side only. 
        /// </summary>
        /// <param name="zipFilePath">MWDiagnosticCollector.zip</param>
        /// <param name="mw7zExePath">7z.exe in the Tool bin dir</param>
        public int UpdateSCDiagnosticCollector(string zipFilePath, string mw7zExePath)
        {
            return this.Update(DiagnosticCollectorPath, mw7zExePath, zipFilePath);
        }

        /// <summary>
        /// Update the Diagnostic Collector for OM installation.
        /// </summary>
        /// <param name="zipFilePath">Used less used MWDiagnosticCollector.zip</param>
        public int UpdateOMDiagnosticCollector(string zipFilePath)
        {
            // On the OM side 7z is expected under the install's own bin folder, so the caller
            // passes no tool path.
            string _7zipFilepath = Path.Combine(InstallationLocation, @"bin\7z.exe");
            return Update(DiagnosticCollectorPath, _7zipFilepath, zipFilePath);
        }

        /// <summary>
        /// Order matters: the running exe holds its files open, so it must be stopped before the
        /// folder is deleted, and the folder must be emptied before extraction so no stale files
        /// survive. The return value is the 7z exit code, where 0 means success; a failed kill or
        /// delete is only logged and extraction still runs.
        /// </summary>
        private int Update(string workingDirFor7z, string mw7zExePath, string zipFilePath)
        {              
            //Kill MWDiagnosticCollector.exe process
            KillMWDiagnosticCollectorExe();

            // Returns with the folder present even when the delete failed, so extraction
            // overwrites in place in that case.
            CleanDiagnosticCollectorDir();

            //Extract zip file.
            string args7z = String.Format("x \"{0}\" -tzip -r -aoa -y -o\"{1}\"",
                    zipFilePath,
                    DiagnosticCollectorPath);
            // The -aoa and -y switches overwrite existing files without prompting, which matters
            // because the hidden process could never answer a prompt.
            return StartHiddenPocess(mw7zExePath, args7z, workingDirFor7z);
        }

        /// <summary>
        /// Runs the tool with no window and blocks until it exits, returning its exit code; there
        /// is no timeout, so a hung tool hangs the caller.
        /// </summary>
        private int StartHiddenPocess(string exeFilePath, string arguments, string workingDirectory)
        {
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            startInfo.FileName = exeFilePath;
            startInfo.WorkingDirectory = workingDirectory;
            startInfo.CreateNoWindow = true;
            startInfo.Arguments = arguments;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

            using (System.Diagnostics.Process pro = new System.Diagnostics.Process())
            {
            pro.StartInfo = startInfo;
            pro.Start();
            //Drain the redirected output so the child never blocks on a full pipe.
            pro.BeginOutputReadLine();
            // Both streams must be drained; reading only one could still let the other fill and
            // stall the child.
            pro.BeginErrorReadLine();
            pro.WaitForExit();
            return pro.ExitCode;
            }
        }

        /// <summary>
        /// Deletes the collector folder recursively with one retry after 50 ms, since files can
        /// still be briefly locked just after the process exits. A second failure is logged, not
        /// thrown.
        /// </summary>
        private void CleanDiagnosticCollectorDir()
        {
            try
            {
                if (System.IO.Directory.Exists(DiagnosticCollectorPath))
                {
                    System.IO.Directory.Delete(DiagnosticCollectorPath, true);
                }
            }
            catch
            {
                //We can catch exception like DirectoryNotFoundException, System.IO.IOException.
                //We take another try.
                try
                {
                    Thread.Sleep(50);
                    if (System.IO.Directory.Exists(DiagnosticCollectorPath))
                    {
                        System.IO.Directory.Delete(DiagnosticCollectorPath, true);
                    }
                }
                catch (Exception ex)
                {
                    SetupLog.Fatal(String.Format("Failed to delete  {0}. Exception {1}", DiagnosticCollectorPath, ex.Message));
                }
            }
            // Recreates the folder so the extraction target always exists, whether or not the
            // delete succeeded.
            if (!System.IO.Directory.Exists(DiagnosticCollectorPath))
            {
                System.IO.Directory.CreateDirectory(DiagnosticCollectorPath);
            }
        }

        /// <summary>
        /// Stops every process named MWDiagnosticCollector, first with taskkill /F and then with
        /// Process.Kill for any left over. Returns true when none are running at the end or none
        /// were found, and false if one survives or anything throws.
        /// </summary>
        public static bool KillMWDiagnosticCollectorExe()
        {
            bool result = true;
            try
            {
                // FileInfo is used only to split the name; the relative path is never checked on
                // disk.
                System.IO.FileInfo mwdcExeFileInfo = new System.IO.FileInfo("MWDiagnosticCollector.exe");
                string exeFileName = mwdcExeFileInfo.Name;
                string processName = exeFileName;
                // GetProcessesByName needs the name without ".exe", while taskkill /IM needs it
                // with, so both forms are kept.
                if (!string.IsNullOrEmpty(mwdcExeFileInfo.Extension))
                {
                    //We have the file extension
                    processName = exeFileName.Replace(mwdcExeFileInfo.Extension, "");
                }
                else
                {
                    //we ned to add .exe into the exe file name.
                    exeFileName += ".exe";
                }

                //Get all running processes with the passed name
                System.Diagnostics.Process[] prs = System.Diagnostics.Process.GetProcessesByName(processName);

                //If there is at least one process ..
                if (prs.Length > 0)
                {
                    //Check if taskkill.exe available and launch it.
                    string windir = System.Environment.GetEnvironmentVariable("windir");
                    windir = System.IO.Path.Combine(windir, "system32");
                    windir = System.IO.Path.Combine(windir, "taskkill.exe");

                    // taskkill is optional; when it is missing, the Process.Kill pass below does
                    // all the work.
                    if (System.IO.File.Exists(windir))
                    {
                        //Issue the /F form of the command to force it
                        string tskilcommand = string.Format("/F /IM {0}", exeFileName);

                        System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                        startInfo.FileName = windir;
                        startInfo.Arguments = tskilcommand;

                        using (System.Diagnostics.Process pro = new System.Diagnostics.Process())
                        {
                        pro.StartInfo = startInfo;
                        pro.Start();
                        pro.WaitForExit();
                        }

                        SetupLog.Info("Launched taskkill.exe to kill " + exeFileName);

                        //Updated on 6/2012, the taskkill.exe does not aloways kill the MWDiagnosticCollector.exe process.
                        //We need to wait for some time .. 
                        Thread.Sleep(2 * 1000);
                        // Polls every 2 seconds for up to 20 more rounds, about 42 seconds in all
                        // including the first wait, before falling back to Process.Kill.
                        prs = System.Diagnostics.Process.GetProcessesByName(processName);
                        for (int i = 0; prs.Length > 0 && i < 20; i++)
                        {
                            SetupLog.Info(string.Format("Waited 2 seconds for killing {0}", exeFileName));
                            System.Threading.Thread.Sleep(2 * 1000);
                            prs = System.Diagnostics.Process.GetProcessesByName(processName);
                        }
                    }
                    else
                    {
                        SetupLog.Info("File does not exist - " + windir);
                    }

                    //Need to check if there is a process we need to kill.
                    System.Diagnostics.Process[] prs2 = System.Diagnostics.Process.GetProcessesByName(processName);
                    if (prs2.Length >= 1)
                    {
                        //Found a process to kill.
                        SetupLog.Info(string.Format("Found process {0}", processName));
                        foreach (System.Diagnostics.Process pr in prs2)
                        {
                            // Kill throws if the process has already exited; that lands in the
                            // outer catch and returns false, even though the process is gone.
                            pr.Kill();
                            // Waits 3 seconds per process so the final check below sees the exits.
                            System.Threading.Thread.Sleep(3000);
                            SetupLog.Info(string.Format("Process.Kill() killed process {0}", processName));
                        }
                    }
                    //Check again if the process to kill exist. 
                    System.Diagnostics.Process[] prs3 = System.Diagnostics.Process.GetProcessesByName(processName);

                    //If there are no matches then it indicates that the process was killed ..
                    if ((prs3 == null) || ((prs3 != null) && (prs3.Length == 0)))
                    {
                        SetupLog.Info(string.Format("Killed {0}", processName));
                        result = true;
                    }
                    else
                    {
                        SetupLog.Fatal(string.Format("Failed to kill process {0} ", processName));
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("LaunchTaskKill() Exception: " + ex.ToString());
                result = false;
            }
            return result;
        }
    }
}
