using System.Reflection;
using log4net;

namespace LANRITOR.ExpertSystem.ActionManagers
{
    /// <summary>
    /// The discovery scan of the site's network; the scan itself belongs to the discovery module.
    /// </summary>
    public class ActionNwkScan
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ActionNwkScan instance = new ActionNwkScan();

        public static ActionNwkScan Instance()
        {
            return instance;
        }

        public bool ScanForPrinters { get; set; }

        public bool IsScanningAllIps { get; private set; }

        public void ScanAllIpsAsync(bool fullScan)
        {
            logger.Info("ActionNwkScan: " + (fullScan ? "full" : "delta") + " scan requested, printers " + ScanForPrinters);
        }
    }

    /// <summary>
    /// Fetches the commands queued at the Service Center; the fetch belongs to the communication
    /// module.
    /// </summary>
    public class ActionSCCommands
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ActionSCCommands instance = new ActionSCCommands();

        public static ActionSCCommands Instance()
        {
            return instance;
        }

        public void RunGetCommandsFromSC()
        {
            logger.Info("ActionSCCommands: get commands from the Service Center requested");
        }
    }
}
