/*
 * Kills a process by id if it can still be found; when the lookup throws, as for a process that
 * has already exited, nothing is killed.
 */
using System;
using System.Diagnostics;

namespace MWAutomationRunner
{
    public class MWAutomatedTaskExecutionHelper
    {
        public static void KillProcess(int processID)
        {
            Process clipProcess = null;
            try {
                clipProcess = Process.GetProcessById(processID);
            }
            catch (Exception) {
                clipProcess = null;
            }

            if(clipProcess != null) {
                clipProcess.Kill();
            }
        }
    }
}
