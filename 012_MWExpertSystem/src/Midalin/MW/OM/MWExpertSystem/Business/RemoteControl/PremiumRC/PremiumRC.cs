using Midalin.MW.OM.Business.Common;
using Midalin.MW.OM.Business.RemoteAccess;
using Midalin.MW.RemoteControlServer.Business;

namespace Midalin.MW.OM.MWExpertSystem.Business.RemoteControl.PremiumRC
{
    public static class Entry
    {
        public static void Main()
        {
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
