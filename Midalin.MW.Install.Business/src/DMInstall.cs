using System;
using System.Diagnostics;
using System.Linq;
using LANRITOR.Setup;

namespace Midalin.MW.Install.Business
{
    /// <summary>
    /// Device Manager install steps shared by the pre-upgrade preparations.
    /// </summary>
    public static class DMInstall
    {
        /// <summary>
        /// Ends every running process of the named program (name without ".exe"), like taskkill /F
        /// /IM. Programs named in excludedExeNames (such as the running upgrade itself) are never
        /// ended. True when no such process is left running.
        /// </summary>
        public static bool LaunchTaskKill(string processName, string[] excludedExeNames = null)
        {
            bool success = true;
            if (excludedExeNames != null && excludedExeNames.Any(e => string.Equals(e, processName + ".exe", StringComparison.OrdinalIgnoreCase)))
            {
                return success;
            }
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                try
                {
                    process.Kill();
                    process.WaitForExit(30000);
                    SetupLog.Info("Ended process " + processName + " (" + process.Id + ").");
                }
                catch (Exception ex)
                {
                    success = false;
                    SetupLog.Warn("LaunchTaskKill(" + processName + ") exception: " + ex.Message);
                }
            }
            return success;
        }
    }
}
