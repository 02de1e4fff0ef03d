using System.Reflection;
using log4net;

namespace LANRITOR.ExpertSystem.ActionManagers
{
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
