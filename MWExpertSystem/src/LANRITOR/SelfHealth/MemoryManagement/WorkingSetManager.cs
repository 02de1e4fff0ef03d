using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using log4net;

namespace LANRITOR.SelfHealth.MemoryManagement
{
    /// <summary>
    /// Keeps the service's working set small: once started, it asks the system every five
    /// minutes, until stopped, to trim the process's working set (SetProcessWorkingSetSize with -1, -1).
    /// </summary>
    public class WorkingSetManager
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(WorkingSetManager));
        private static readonly TimeSpan TrimInterval = TimeSpan.FromMinutes(5);

        public static readonly WorkingSetManager Instance = new WorkingSetManager();

        private Timer timer;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetProcessWorkingSetSize(IntPtr process, IntPtr minimumWorkingSetSize, IntPtr maximumWorkingSetSize);

        public void Start()
        {
            if (timer == null)
            {
                timer = new Timer(Trim, null, TimeSpan.Zero, TrimInterval);
                logger.Info("Working set manager started");
            }
        }

        public void Stop()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
                logger.Info("Working set manager stopped");
            }
        }

        private void Trim(object state)
        {
            try
            {
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, new IntPtr(-1), new IntPtr(-1));
            }
            catch (Exception ex)
            {
                logger.Warn("Working set trim failed: " + ex.Message);
            }
        }
    }
}
