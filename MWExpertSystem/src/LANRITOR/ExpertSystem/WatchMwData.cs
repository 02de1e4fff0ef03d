using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading;
using log4net;
using Midalin.MW.OM.DataAccess;

namespace LANRITOR.ExpertSystem.ManagerNS
{
    public class DBChangedEventArgs : EventArgs
    {
        private readonly List<string> changedTables = new List<string>();

        public List<string> ChangedTables
        {
            get { return changedTables; }
        }
    }

    /// <summary>
    /// Watches the MWData tables for changes made outside the service. A writer marks a table as
    /// changed by raising its ChangeNumber in MWDataChange; the watch reads that table once a
    /// second and hands the tables whose number moved to Manager.OnDbChanged, after waiting
    /// podPassthroughDelayMilliseconds so that a burst of changes goes on as one. The first read,
    /// initialChangeInterval seconds after the start, is the baseline.
    /// </summary>
    public static class WatchMwData
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const int PollIntervalMilliseconds = 1000;
        private static Thread watchThread;
        private static ManualResetEvent stopEvent;

        public static void StartWatch(int podPassthroughDelayMilliseconds = 1000, int initialChangeInterval = 30)
        {
            StopWatch();
            ManualResetEvent stop = new ManualResetEvent(false);
            stopEvent = stop;
            watchThread = new Thread(() => Watch(stop, podPassthroughDelayMilliseconds, initialChangeInterval));
            watchThread.IsBackground = true;
            watchThread.Name = "WatchMwData";
            watchThread.Start();
            logger.Info("WatchMwData started");
        }

        public static void StopWatch()
        {
            if (stopEvent != null)
            {
                stopEvent.Set();
                stopEvent = null;
                logger.Info("WatchMwData stopped");
            }
        }

        private static void Watch(ManualResetEvent stop, int podPassthroughDelayMilliseconds, int initialChangeInterval)
        {
            if (stop.WaitOne(initialChangeInterval * 1000))
            {
                return;
            }
            Dictionary<string, int> known = null;
            do
            {
                try
                {
                    Dictionary<string, int> current = ReadChangeNumbers();
                    if (known != null && Changed(known, current).Count > 0)
                    {
                        Thread.Sleep(podPassthroughDelayMilliseconds);
                        current = ReadChangeNumbers();
                        DBChangedEventArgs args = new DBChangedEventArgs();
                        args.ChangedTables.AddRange(Changed(known, current));
                        Manager.OnDbChanged(null, args);
                    }
                    known = current;
                }
                catch (Exception ex)
                {
                    logger.Warn("WatchMwData: reading MWDataChange failed: " + ex.Message);
                }
            }
            while (!stop.WaitOne(PollIntervalMilliseconds));
        }

        private static Dictionary<string, int> ReadChangeNumbers()
        {
            Dictionary<string, int> numbers = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            DataSet ds = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery("SELECT [TableName], [ChangeNumber] FROM [MWDataChange]"));
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                numbers[Convert.ToString(row["TableName"])] = Convert.ToInt32(row["ChangeNumber"]);
            }
            return numbers;
        }

        private static List<string> Changed(Dictionary<string, int> before, Dictionary<string, int> after)
        {
            List<string> changed = new List<string>();
            foreach (KeyValuePair<string, int> table in after)
            {
                int number;
                if (!before.TryGetValue(table.Key, out number) || number != table.Value)
                {
                    changed.Add(table.Key);
                }
            }
            return changed;
        }
    }
}
