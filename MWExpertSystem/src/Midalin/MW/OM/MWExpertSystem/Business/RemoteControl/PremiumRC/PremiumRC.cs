using Midalin.MW.OM.Business.Common;
using Midalin.MW.OM.Business.RemoteAccess;
using Midalin.MW.RemoteControlServer.Business;

namespace Midalin.MW.OM.MWExpertSystem.Business.RemoteControl.PremiumRC
{
    public static class Entry
    {
        public static void Main()
        {
            // the poller takes every fast command of the site, the service's module commands too
            FastCommandPoller.Instance.ServiceModuleCommandReceived -= LANRITOR.ExpertSystem.ActionManagers.ActionSCCommands.Instance().OnServiceModuleCommandReceived;
            FastCommandPoller.Instance.ServiceModuleCommandReceived += LANRITOR.ExpertSystem.ActionManagers.ActionSCCommands.Instance().OnServiceModuleCommandReceived;
            FastCommandPoller.Instance.Initialize(ApplicationContext.GetOMGuid(), false);
            SessionRequestManager.Instance.Initialize(FastCommandPoller.Instance);
            new Midalin.MW.OM.Business.RemoteAccess.RemoteAssistance.InvitationCommandHandler().Initialize();
            ModuleLoad.Loaded("Premium remote control");
        }

        public static void OnStop()
        {
            FastCommandPoller.Instance.StopListening();
        }
    }
}
