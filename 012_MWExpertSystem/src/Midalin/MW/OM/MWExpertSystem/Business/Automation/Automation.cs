namespace Midalin.MW.OM.MWExpertSystem.Business.Automation
{
    public static class Entry
    {
        public static void Main()
        {
            AutomationTaskManager.Instance().Start();
        }
    }

    public class AutomationTaskManager : ModuleManager<AutomationTaskManager>
    {
        public void OnOMStop()
        {
            OnStop();
        }

        public string DumpRunningTaskInstances()
        {
            Requested("dump of running task instances");
            return string.Empty;
        }

        public string DumpTaskSchedules()
        {
            Requested("dump of task schedules");
            return string.Empty;
        }

        public void ResetScheduler()
        {
            Requested("reset of today's tasks");
        }
    }
}
