using log4net;

namespace Midalin.MW.OM.MWExpertSystem.Business.MicrosoftDefender
{
    public static class Entry
    {
        public static void Main()
        {
            DefenderManager.Instance().Start();
        }
    }

    public class DefenderManager : ModuleManager<DefenderManager>
    {
        public void UpdateMicrosoftDefenderSettingsNow()
        {
            Requested("Microsoft Defender settings update");
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.Monitoring.MicrosoftDefender
{
    public class MicrosoftDefenderStatusMonitoringComponent
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(MicrosoftDefenderStatusMonitoringComponent));

        public void StartStatusCollectionNow()
        {
            logger.Info("Microsoft Defender status collection requested");
        }
    }
}
