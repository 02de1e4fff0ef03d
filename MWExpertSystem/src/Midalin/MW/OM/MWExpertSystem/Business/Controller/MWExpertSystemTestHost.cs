using System;
using log4net;

namespace Midalin.MW.OM.MWExpertSystem.Business.Controller
{
    /// <summary>
    /// The host of the service's test endpoints (MWRemotingInterfaces' test contracts); the
    /// endpoints belong to the communication module.
    /// </summary>
    public class MWExpertSystemTestHost
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(MWExpertSystemTestHost));

        public static readonly MWExpertSystemTestHost Instance = new MWExpertSystemTestHost();

        public void OnStart()
        {
            logger.Info("Test host started");
            try
            {
                ExpertSystemRemote.Start();
            }
            catch (Exception ex)
            {
                logger.Error("The remoting server ExpertSystemRemote did not start", ex);
            }
        }

        public void OnStop()
        {
            ExpertSystemRemote.Stop();
        }
    }
}
