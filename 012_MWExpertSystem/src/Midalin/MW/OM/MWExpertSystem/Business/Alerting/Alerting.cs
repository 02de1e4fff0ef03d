using log4net;

namespace Midalin.MW.OM.MWExpertSystem.Business.Alerting
{
    public static class Entry
    {
        public static void Main()
        {
            AlertFactory.Instance().Start();
        }
    }

    public class AlertFactory : ModuleManager<AlertFactory>
    {
        public void SynchronizeAlertSubjects()
        {
            Requested("synchronization of alert subjects");
        }
    }

    /// <summary>
    /// Translates the search options of the stored monitor and alert rules once, on the first
    /// start after an upgrade; the rules belong to the alerting module.
    /// </summary>
    public static class MonitoringAlertRulesTranslation
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(MonitoringAlertRulesTranslation));

        public static void TranslateAllRules()
        {
            logger.Info("Translation of monitor and alert rule search options requested");
        }
    }
}
