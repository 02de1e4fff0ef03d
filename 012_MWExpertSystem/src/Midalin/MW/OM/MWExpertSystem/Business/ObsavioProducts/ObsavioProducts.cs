namespace Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.Avanan.Deployment
{
    public static class Entry
    {
        public static void Main()
        {
            ModuleLoad.Loaded("Avanan deployment");
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.Avanan.DeploymentStatusReport
{
    public static class Entry
    {
        public static void Main()
        {
            ModuleLoad.Loaded("Avanan deployment status report");
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.FenvofenBackUp.Deployment
{
    public static class Entry
    {
        public static void Main()
        {
            IBUDeploymentManager.Instance().Start();
        }
    }

    public class IBUDeploymentManager : ModuleManager<IBUDeploymentManager>
    {
        public void TriggerIBUAgentDeploymentNow()
        {
            Requested("IBU agent deployment");
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.FenvofenBackUp.DeploymentStatusReport
{
    public static class Entry
    {
        public static void Main()
        {
            IBUDeploymentStatusReportManager.Instance().Start();
        }
    }

    public class IBUDeploymentStatusReportManager : ModuleManager<IBUDeploymentStatusReportManager>
    {
        public void TriggerIBUDeploymentStatusReportNow()
        {
            Requested("IBU deployment status report");
        }
    }
}
