using System;
using System.Diagnostics;

namespace Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem
{
    /// <summary>
    /// Changes a Windows service's settings through the service control tool (sc.exe).
    /// </summary>
    public static class WindowsServiceUpdater
    {
        public static bool SetServiceAccountToLocalSystem(string serviceName)
        {
            string message;
            return RunSc("config \"" + serviceName + "\" obj= LocalSystem", out message);
        }

        /// <summary>
        /// Restarts the service one minute after each failure; the failure count resets after a
        /// day.
        /// </summary>
        public static bool UpdateRecoverySettings(string serviceName, out string message)
        {
            return RunSc("failure \"" + serviceName + "\" reset= 86400 actions= restart/60000/restart/60000/restart/60000", out message);
        }

        private static bool RunSc(string arguments, out string message)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("sc.exe", arguments);
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.RedirectStandardOutput = true;
                using (Process sc = Process.Start(psi))
                {
                    message = sc.StandardOutput.ReadToEnd();
                    sc.WaitForExit();
                    return sc.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }
        }
    }
}
