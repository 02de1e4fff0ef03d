/*
 * Publishes this application domain's managed processor time and surviving managed memory as
 * Windows performance counters, refreshed every 30 seconds. StartMonitoring first turns on runtime
 * resource monitoring for app domains, then makes sure the counter category exists, then opens
 * writable counter instances, and only then starts the timer, so every tick has counters to write
 * to. The timer handler reads the domain's monitoring totals and stores them as raw counter
 * values. StopMonitoring releases the timer and both counters and sets each field back to null.
 */
namespace LANRITOR.Sdk.Common
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Timers;
    using log4net;
    public sealed class AppDomainPerformanceMonitor
    {
        /// <summary>
        /// Created in StartMonitoring and released in StopMonitoring; its Elapsed handler is what
        /// writes both counters.
        /// </summary>
        private Timer timer;
        private PerformanceCounter cpuCounter;
        private PerformanceCounter memCounter;
        /// <summary>
        /// The category is registered as multi-instance, so each app domain writes to its own
        /// instance under this one category.
        /// </summary>
        private const string CounterCategory = ".NET Application Domain";
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void StartMonitoring()
        {
            try
            {
                // The AppDomain monitoring properties read in timer_Elapsed throw
                // InvalidOperationException unless this is set first; once enabled, it cannot be
                // turned off again for the process.
                AppDomain.MonitoringIsEnabled = true;

                // The category has to exist before CreateCounterInstances runs, because opening a
                // counter in a missing category throws.
                this.CreateCustomPerformanceCounters();

                this.CreateCounterInstances();
                
                this.timer = new System.Timers.Timer();
                // 30 seconds becomes 30000 milliseconds; AutoReset keeps its default of true, so
                // the handler fires again every interval until the timer is stopped.
                this.timer.Interval = TimeSpan.FromSeconds(30).TotalMilliseconds;
                // With no SynchronizingObject set, System.Timers.Timer raises Elapsed on a
                // thread-pool thread, not on the thread that called StartMonitoring.
                this.timer.Elapsed += new ElapsedEventHandler(this.timer_Elapsed);
                this.timer.Start();
            }
            catch (Exception e)
            {
                // A failure in any step is logged and ends StartMonitoring, so a later step, such
                // as starting the timer, may never run.
                logger.Error("Could not create custom app domain performance counters.", e);
            }
        }

        /// <summary>
        /// Stops and releases the timer and closes the counters; any handler already running may
        /// still finish.
        /// </summary>
        public void StopMonitoring()
        {
            try

            {
                if(timer != null)
                {
                    this.timer.Stop();
                    this.timer.Dispose();
                    this.timer = null;
                }

                if (this.cpuCounter != null)
                {
                    this.cpuCounter.Dispose();
                    this.cpuCounter = null;
                }

                if (this.memCounter != null)
                {
                    this.memCounter.Dispose();
                    this.memCounter = null;
                }
                
            }
            catch (Exception)
            {}
        }

        private void CreateCustomPerformanceCounters()
        {
            // The category is created only once per machine; if it already exists, its counter
            // definitions are reused as they stand.
            if (!PerformanceCounterCategory.Exists(CounterCategory))
            {
                CounterCreationData cpuCounter = new CounterCreationData();
                cpuCounter.CounterName = "% Managed Processor Time";
                // For Timer100Ns, a reading is the change in the raw value divided by the elapsed
                // time in 100-nanosecond units, which matches the TimeSpan ticks written in
                // timer_Elapsed.
                cpuCounter.CounterType = PerformanceCounterType.Timer100Ns;
                cpuCounter.CounterHelp = "Percentage of elapsed time that the processor spends executing managed application code in this application domain.";

                CounterCreationData memCounter = new CounterCreationData();
                memCounter.CounterName = "Managed Memory Used";
                memCounter.CounterType = PerformanceCounterType.NumberOfItems64;
                memCounter.CounterHelp = "Managed heap memory consumption (in KB) by the application domain.";

                CounterCreationDataCollection counters = new CounterCreationDataCollection();
                counters.Add(cpuCounter);
                counters.Add(memCounter);

                PerformanceCounterCategory.Create(AppDomainPerformanceMonitor.CounterCategory,
                                                   "Category help",
                                                   PerformanceCounterCategoryType.MultiInstance,
                                                   counters);
            }
        }

        private void CreateCounterInstances()
        {
            // Passing false for readOnly opens a writable instance; the instance is named after
            // the domain's friendly name, so two domains with the same friendly name share one
            // instance.
            this.cpuCounter = new PerformanceCounter(CounterCategory,
                                                      "% Managed Processor Time",
                                                      AppDomain.CurrentDomain.FriendlyName,
                                                      false);

            this.memCounter = new PerformanceCounter(CounterCategory,
                                                      "Managed Memory Used",
                                                      AppDomain.CurrentDomain.FriendlyName,
                                                      false);
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // TimeSpan ticks are 100-nanosecond units, so 1.5 seconds of processor time is written
            // as 15,000,000.
            this.cpuCounter.RawValue = AppDomain.CurrentDomain.MonitoringTotalProcessorTime.Ticks;
            this.memCounter.RawValue = AppDomain.CurrentDomain.MonitoringSurvivedMemorySize;
        }
    }
}
