namespace Midalin.MW.OM.MWExpertSystem.Business.VelrarenServices
{
    public static class Entry
    {
        public static void Main()
        {
            Manager.VelrarenManagerFacade.Instance.GetVelrarenManager().Start();
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.VelrarenServices.Manager
{
    public class VelrarenManagerFacade
    {
        public static readonly VelrarenManagerFacade Instance = new VelrarenManagerFacade();

        public VelrarenManager GetVelrarenManager()
        {
            return VelrarenManager.Instance();
        }
    }

    public class VelrarenManager : ModuleManager<VelrarenManager>
    {
    }
}
