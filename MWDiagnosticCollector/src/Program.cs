using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using Microsoft.Win32;
using MWDiagnosticCollector.Collectors;

namespace MWDiagnosticCollector
{
    /// <summary>
    /// Runs the collectors named on the command line (by Name: OM, DM, SC, SCMonitor, SCWeb,
    /// ComponentSetup, Setup, DeviceDetails), or else the logs of the components installed here and
    /// the device details, and exits with the code the collectors set (0 when all succeed).
    /// </summary>
    public class Program
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static int exitCode = 0;

        static int Main(string[] args)
        {
            log4net.Config.XmlConfigurator.Configure();

            var all = new List<ILogCollector> { new OMLogCollector(), new DMLogCollector(), new SCLogCollector(), new SCMonitorComponentLogCollector(),
                new SCWebComponentLogCollector(), new ComponentSetupLogCollector(), new SetupLogCollector(), new DeviceDetailsCollector() };
            var names = new List<string>(args);
            if (names.Count == 0)
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\MWExpertSystem"))
                    if (key != null) names.Add("OM");
                if (SCMonitorComponentLogCollector.IsComponentInstalled()) names.Add("SCMonitor");
                if (SCWebComponentLogCollector.IsComponentInstalled()) names.Add("SCWeb");
                names.Add("DeviceDetails");
            }

            foreach (var collector in all.Where(c => names.Contains(c.Name, StringComparer.OrdinalIgnoreCase)))
            {
                try
                {
                    if (collector.Collect())
                        logger.Info(collector.Name + " collected: " + collector.OutputFileName);
                    else if (exitCode == 0)
                        exitCode = 1;
                }
                catch (Exception ex)
                {
                    logger.Error(collector.Name + " failed: " + ex);
                    if (exitCode == 0)
                        exitCode = 1;
                }
            }
            return exitCode;
        }
    }
}
