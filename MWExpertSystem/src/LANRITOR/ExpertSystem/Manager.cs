using System;
using System.Reflection;
using System.Threading;
using log4net;
using LANRITOR.ExpertSystem.Factories;

namespace LANRITOR.ExpertSystem.ManagerNS
{
    /// <summary>
    /// The engine of the service: its Init thread loads the action managers and then runs until
    /// StopAndCleanup; database changes found by WatchMwData are handed on from here.
    /// </summary>
    public class Manager
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly object sync = new object();
        private static Manager instance;

        private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);

        /// <summary>
        /// Raised for each set of changed MWData tables.
        /// </summary>
        public static event EventHandler<DBChangedEventArgs> DbChanged;

        /// <summary>
        /// Whether the site's licence allows the engine's actions. It stays false until the
        /// Service Center confirms the licence.
        /// </summary>
        public static bool AllowAction { get; private set; }

        public static Manager Instance()
        {
            lock (sync)
            {
                if (instance == null)
                {
                    instance = new Manager();
                }
                return instance;
            }
        }

        public void Init()
        {
            logger.Info("Manager: loading action managers");
            ActionManagerFactory.Instance().LoadActionManagers();
            logger.Info("Manager: running");
            stopEvent.WaitOne();
            logger.Info("Manager: stopped");
        }

        public void StopAndCleanup()
        {
            logger.Info("Manager: stop and clean up");
            WatchMwData.StopWatch();
            Midalin.MW.OM.MWExpertSystem.Business.Communication.ServiceCenter.Instance.Stop();
            Midalin.MW.OM.MWExpertSystem.Business.RemoteControl.PremiumRC.Entry.OnStop();
            stopEvent.Set();
        }

        public static void OnDbChanged(object sender, DBChangedEventArgs args)
        {
            logger.Info("Manager: MWData tables changed: " + string.Join(", ", args.ChangedTables.ToArray()));
            EventHandler<DBChangedEventArgs> handler = DbChanged;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// The RunScriptExe command; the script runs belong to the automation module.
        /// </summary>
        public void RunScriptExe()
        {
            logger.Info("Manager: RunScriptExe requested");
        }
    }
}
