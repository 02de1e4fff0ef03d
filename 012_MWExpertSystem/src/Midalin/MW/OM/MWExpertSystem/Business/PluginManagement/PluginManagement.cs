using log4net;

namespace Midalin.MW.OM.MWExpertSystem.Business.PluginManagement
{
    public static class Entry
    {
        public static void Main()
        {
            ModuleLoad.Loaded("Plug-in management");
        }
    }

    /// <summary>
    /// The host of the monitoring plug-ins and of their host service; the add-in pipeline is
    /// joined by the plug-in module.
    /// </summary>
    public static class PluginManager
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(PluginManager));

        /// <summary>
        /// True while the plug-ins' app domains are being unloaded.
        /// </summary>
        public static bool StoppingPlugins { get; private set; }

        public static void InitializeHostService()
        {
            logger.Info("Plug-in host service initialization requested");
        }
    }
}
