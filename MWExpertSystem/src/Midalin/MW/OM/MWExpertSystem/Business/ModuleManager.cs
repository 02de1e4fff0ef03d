using log4net;

namespace Midalin.MW.OM.MWExpertSystem.Business
{
    /// <summary>
    /// Base of the service's module managers: one instance each, started by its module's
    /// Entry.Main. Where the module's own work is not joined to the service, a manager logs
    /// what it is asked to do.
    /// </summary>
    public abstract class ModuleManager<T> where T : ModuleManager<T>, new()
    {
        private static readonly object sync = new object();
        private static T instance;
        protected readonly ILog logger = LogManager.GetLogger(typeof(T));

        public static T Instance()
        {
            lock (sync)
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }

        public bool IsInitialized { get; private set; }

        public void Start()
        {
            IsInitialized = true;
            logger.Info(typeof(T).Name + " started");
        }

        public void OnStop()
        {
            IsInitialized = false;
            logger.Info(typeof(T).Name + " stopped");
        }

        protected void Requested(string request)
        {
            logger.Info(typeof(T).Name + ": " + request + " requested");
        }
    }

    /// <summary>
    /// Logs the load of a module whose work is not joined to the service yet.
    /// </summary>
    public static class ModuleLoad
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ModuleLoad));

        public static void Loaded(string module)
        {
            logger.Info(module + " module loaded");
        }
    }
}
