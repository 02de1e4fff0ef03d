/*
 * Logs ADO.NET SQL Server connection-pool counters for the current process through log4net once a
 * minute. The shared instance does nothing until Initialize builds one counter per enum member and
 * starts a 60-second timer. Each tick then writes a separator line and every counter's current
 * value. The counter instance name is the app domain name followed by the process id in brackets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Timers;
using System.Runtime.InteropServices;
using log4net;
using System.Reflection;

namespace LANRITOR.Common
{
    public sealed class SqlPerformanceMonitor
    {
        private static ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The member names are used verbatim as counter names, so renaming a member changes which
        /// counter is read.
        /// </summary>
        private enum ADO_Net_Performance_Counters
        {
            NumberOfActiveConnectionPools,
            NumberOfReclaimedConnections,
            NumberOfNonPooledConnections,
            NumberOfPooledConnections,
            NumberOfActiveConnections,
            NumberOfFreeConnections
        }

        private List<PerformanceCounter> sqlCounters;
        /// <summary>
        /// A System.Timers.Timer, so Elapsed runs on a thread-pool thread rather than the caller's.
        /// </summary>
        private Timer timer;

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern Int32 GetCurrentProcessId();

        /// <summary>
        /// Created eagerly; the empty static constructor keeps the type from being marked
        /// beforefieldinit, so the instance is built on first use of the class.
        /// </summary>
        private static readonly SqlPerformanceMonitor instance = new SqlPerformanceMonitor();

        static SqlPerformanceMonitor()
        {
        }               

        public static SqlPerformanceMonitor Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Until this runs there are no counters and no timer, so nothing is logged.
        /// </summary>
        public void Initialize()
        {
            logger.Info("Initializing SQL Performance counters.");

            SetupSqlPerformanceCounters();
            StartTimer();
        }

        private void SetupSqlPerformanceCounters()
        {
            sqlCounters = new List<PerformanceCounter>();
            String instanceName = GetInstanceName();
            var adoNetCounterNames = Enum.GetNames(typeof(ADO_Net_Performance_Counters));

            foreach (var counterName in adoNetCounterNames)
            {
                PerformanceCounter counter = new PerformanceCounter();
                counter.CategoryName = ".NET Data Provider for SqlServer";
                counter.CounterName = counterName;
                counter.InstanceName = instanceName;
                sqlCounters.Add(counter);
            } 
        }

        private void StartTimer()
        {
            timer = new Timer();
            // 60,000 milliseconds, giving one batch of log lines per minute.
            timer.Interval = TimeSpan.FromSeconds(60).TotalMilliseconds;
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            timer.Start();
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            WritePerformanceCounters();
        }

        private void WritePerformanceCounters()
        {
            logger.Info("*********************************************");
            foreach (var counter in sqlCounters)
            {
                logger.InfoFormat("{0}\\{1} = {2}", counter.CounterName, counter.InstanceName, counter.NextValue());
            }
        }

        private string GetInstanceName()
        {
            string instanceName = AppDomain.CurrentDomain.FriendlyName;
            // The Win32 process id joined to the domain name forms an instance name such as
            // MyApp.exe[1234].
            String processId = SqlPerformanceMonitor.GetCurrentProcessId().ToString();

            instanceName += "[" + processId + "]";

            return instanceName;
        }
    }
}
