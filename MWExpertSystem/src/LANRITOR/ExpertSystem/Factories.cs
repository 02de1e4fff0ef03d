using System;
using System.Reflection;
using log4net;
using LANRITOR.ExpertSystem.ActionManagers;

namespace LANRITOR.ExpertSystem.Factories
{
    /// <summary>
    /// Creates the engine's action managers when the Manager starts and tells the service once
    /// they are loaded.
    /// </summary>
    public class ActionManagerFactory
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ActionManagerFactory instance = new ActionManagerFactory();

        public event EventHandler ActionManagersLoaded;

        public static ActionManagerFactory Instance()
        {
            return instance;
        }

        public void LoadActionManagers()
        {
            ActionNwkScan.Instance();
            ActionSCCommands.Instance();
            try
            {
                Midalin.MW.OM.MWExpertSystem.Business.Communication.ServiceCenter.Instance.Start();
                Midalin.MW.OM.MWExpertSystem.Business.UpdateServices.PatchAgentFactory.Instance();
            }
            catch (Exception ex)
            {
                logger.Error("Could not start the Service Center link and the patch agents", ex);
            }
            logger.Info("Action managers loaded");
            EventHandler handler = ActionManagersLoaded;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
