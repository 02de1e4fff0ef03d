using System;
using System.Collections.Generic;
using System.Threading;
using log4net;
using LANRITOR.Common;
using LANRITOR.Common.AttributeBasedAlert;
using LANRITOR.ExpertSystem.Factories;
using Midalin.MW.OM.MWExpertSystem.Business.Alerting;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.DataProviders;
using Midalin.MW.SCInterface.RmmAgent.Monitoring.PerformanceCounter;
using Midalin.MW.SCInterface.RmmAgent.Monitoring.SnmpCounter;
using Midalin.MW.SCInterface.RmmAgent.Monitoring.WindowsEventNT6;

namespace Midalin.MW.OM.MWExpertSystem.Business.Monitoring
{
    public static class Entry
    {
        public static void Main()
        {
            MonitoringService.Instance.Start();
        }
    }

    public enum MWComponentType
    {
        BackendMonitor = 1
    }

    /// <summary>
    /// Runs the site's monitors: each polling monitor of the repository is polled first after its
    /// StartDelayInterval and then every PollingInterval, until Stop.
    /// </summary>
    public class MonitoringService
    {
        internal static readonly ILog logger = LogManager.GetLogger(typeof(MonitoringService));

        public static readonly MonitoringService Instance = new MonitoringService();

        private readonly Dictionary<PollingMonitor, Timer> timers = new Dictionary<PollingMonitor, Timer>();
        private bool running;

        /// <summary>
        /// Raised by Stop once the monitors no longer run, for the monitoring components to clean up.
        /// </summary>
        public event EventHandler Stopped;

        public void Start()
        {
            lock (timers)
            {
                running = true;
                foreach (Monitor monitor in MonitorRepository.Instance.GetMonitors(typeof(PollingMonitor)))
                {
                    Schedule((PollingMonitor)monitor);
                }
            }
            logger.Info("Monitoring service started");
        }

        /// <summary>
        /// Keeps the monitor in the repository and, while the service runs, polls it on its schedule.
        /// </summary>
        public void AddMonitor(Monitor monitor)
        {
            lock (timers)
            {
                MonitorRepository.Instance.Add(monitor);
                if (running && monitor is PollingMonitor)
                {
                    Schedule((PollingMonitor)monitor);
                }
            }
        }

        private void Schedule(PollingMonitor monitor)
        {
            if (timers.ContainsKey(monitor))
            {
                return;
            }
            TimeSpan startDelay = monitor.StartDelayInterval ?? TimeSpan.Zero;
            monitor.ExpectedNextPollTime = DateTime.Now + startDelay;
            timers[monitor] = new Timer(Poll, monitor, startDelay, monitor.PollingInterval);
        }

        private void Poll(object state)
        {
            PollingMonitor monitor = (PollingMonitor)state;
            monitor.ExpectedNextPollTime = DateTime.Now + monitor.PollingInterval;
            monitor.PollNow();
        }

        /// <summary>
        /// What the monitors collected: counter samples wait in PerformanceCounterDataBuffer for the
        /// Service Center's next send, and each data point and Windows event goes through the alert rules.
        /// </summary>
        public void ProcessData(LANRITOR.Communication.Commands.CommandData data)
        {
            PerformanceCounterDataCommandData counters = data as PerformanceCounterDataCommandData;
            SnmpCounterDataCommandData snmpCounters = data as SnmpCounterDataCommandData;
            ProcessWindowsEventNT6CommandData events = data as ProcessWindowsEventNT6CommandData;
            if (counters != null || snmpCounters != null)
            {
                PerformanceCounterDataBuffer.Instance.Add(data);
            }
            if (counters != null)
            {
                foreach (PerformanceCounterDataPoint point in counters.PerformanceCounterDataPoints)
                {
                    AlertFactory.Instance().ProcessDataPoint(AlertType.PerformanceCounters, point.DeviceID, point.SampleTimestamp, new List<DataPointAttributeData>
                    {
                        new DataPointAttributeData { Name = "CounterID", Value = point.CounterID, DataType = "Int32" },
                        new DataPointAttributeData { Name = "SampleValue", Value = (double)point.SampleValue, DataType = "Double" }
                    });
                }
            }
            if (snmpCounters != null)
            {
                foreach (SnmpCounterDataPoint point in snmpCounters.SnmpCounterDataPoints)
                {
                    AlertFactory.Instance().ProcessDataPoint(AlertType.SNMP, point.DeviceID, point.SampleTimeststamp, new List<DataPointAttributeData>
                    {
                        new DataPointAttributeData { Name = "SnmpMibID", Value = point.SnmpMibID, DataType = "Int32" },
                        point.IsNumberic ? new DataPointAttributeData { Name = "SampleValueNumeric", Value = point.SampleValueNumeric, DataType = "Double" }
                            : new DataPointAttributeData { Name = "SampleValueText", Value = point.SampleValueText, DataType = "String" }
                    });
                }
            }
            if (events != null)
            {
                AlertFactory.Instance().ProcessWindowsEventNT6(events.WindowsEventNT6DataPoints);
            }
        }

        public void Stop()
        {
            lock (timers)
            {
                running = false;
                foreach (Timer timer in timers.Values)
                {
                    using (ManualResetEvent done = new ManualResetEvent(false))
                    {
                        // waits for a poll in progress
                        timer.Dispose(done);
                        done.WaitOne();
                    }
                }
                timers.Clear();
            }
            EventHandler handler = Stopped;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            logger.Info("Monitoring service stopped");
        }
    }

    public class MonitorRepository
    {
        public static readonly MonitorRepository Instance = new MonitorRepository();

        private readonly List<Monitor> monitors = new List<Monitor>();

        public void Add(Monitor monitor)
        {
            lock (monitors)
            {
                monitors.Add(monitor);
            }
        }

        public void Remove(Monitor monitor)
        {
            lock (monitors)
            {
                monitors.Remove(monitor);
            }
        }

        public List<Monitor> GetMonitors(Type monitorType)
        {
            lock (monitors)
            {
                return monitors.FindAll(monitorType.IsInstanceOfType);
            }
        }

        public List<Monitor> GetMonitors(int componentType)
        {
            lock (monitors)
            {
                return monitors.FindAll(m => m.ComponentType == componentType);
            }
        }
    }

    public class MonitoredObject
    {
        public Guid MonitoredObjectGuid { get; set; }
    }

    public abstract class Monitor
    {
        public int MonitorID { get; set; }
        public int ComponentType { get; set; }
        public MonitoredObject MonitoredObject { get; set; }
        public Device Device { get; set; }
        public TimeSpan PollingInterval { get; set; }
        public TimeSpan? StartDelayInterval { get; set; }
        public DateTime ExpectedNextPollTime { get; set; }
    }

    public abstract class PollingMonitor : Monitor
    {
        /// <summary>
        /// Polls the monitor, on its schedule or when a command asks; a failed poll is logged.
        /// </summary>
        public void PollNow()
        {
            try
            {
                Poll();
            }
            catch (Exception ex)
            {
                MonitoringService.logger.Error("Poll of monitor " + MonitorID + " failed", ex);
            }
        }

        protected abstract void Poll();
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.Monitoring.SnmpCounter
{
    public abstract class SnmpCounterMonitor : PollingMonitor
    {
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PerformanceCounter
{
    /// <summary>
    /// A counter of the monitor's device, read at each poll through its Counter; the sample, as
    /// CounterID of the device, goes to MonitoringService.ProcessData.
    /// </summary>
    public class PerformanceCounterMonitor : PollingMonitor
    {
        public int CounterID { get; set; }
        public System.Diagnostics.PerformanceCounter Counter { get; set; }

        protected override void Poll()
        {
            PerformanceCounterDataCommandData data = new PerformanceCounterDataCommandData();
            data.PerformanceCounterDataPoints.Add(new PerformanceCounterDataPoint
            {
                DeviceID = Device.DeviceID,
                DeviceGuid = Device.DeviceGuid,
                CounterID = CounterID,
                SampleValue = Counter.NextValue(),
                SampleTimestamp = DateTime.UtcNow
            });
            MonitoringService.Instance.ProcessData(data);
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.Monitoring.Asset
{
    public abstract class AssetMonitor : PollingMonitor
    {
    }
}
