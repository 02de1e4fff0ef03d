using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using log4net;

namespace LANRITOR.OM.Desktop
{
    /// <summary>What OMDesktop asks of the Onsite Manager service and of the suite's programs in this session.</summary>
    internal static class OMDesktopServiceControl
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // The service's custom command that makes DesktopReporter look for desktops again
        // (LightAgentConstants.Command.ForceRefreshPodAvailability in MWExpertSystem).
        private const int ForceRefreshPodAvailability = 145;

        /// <summary>Tells MWExpertSystem that the number of desktops changed. Without the service it only logs.</summary>
        public static void SignalMWExpertSystem()
        {
            try
            {
                using (ServiceController service = new ServiceController(Properties.Settings.Default.omMonitoredService))
                {
                    service.ExecuteCommand(ForceRefreshPodAvailability);
                }
            }
            catch (Exception ex)
            {
                logger.WarnFormat("SignalMWExpertSystem: service({0}) ex({1})", Properties.Settings.Default.omMonitoredService, ex.Message);
            }
        }

        /// <summary>
        /// Ends the programs of this install (the ones in OMDesktop's own folder) that run in this
        /// session, OMDesktop excepted: its copies are ended by the caller.
        /// </summary>
        public static void StopMWApplications()
        {
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Process self = Process.GetCurrentProcess();
            foreach (Process p in Process.GetProcesses())
            {
                try
                {
                    if (p.Id == self.Id || p.SessionId != self.SessionId || p.ProcessName == "OMDesktop") continue;
                    string file = p.MainModule.FileName;
                    if (string.Equals(Path.GetDirectoryName(file), dir, StringComparison.OrdinalIgnoreCase))
                    {
                        p.Kill();
                        logger.InfoFormat("StopMWApplications: process({0}) file({1})", p.Id, file);
                    }
                }
                catch (Exception ex)
                {
                    if (logger.IsDebugEnabled) logger.DebugFormat("StopMWApplications: process({0}) ex({1})", p.Id, ex.Message);
                }
            }
        }
    }
}
