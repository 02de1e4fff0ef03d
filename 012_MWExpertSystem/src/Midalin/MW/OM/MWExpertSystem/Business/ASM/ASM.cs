namespace Midalin.MW.OM.MWExpertSystem.Business.ASM.PTBS
{
    public static class Entry
    {
        public static void Main()
        {
            PTBSManager.Instance().Start();
        }
    }

    public class PTBSManager : ModuleManager<PTBSManager>
    {
        public void TriggerPTBSSelfUpgradeCheck()
        {
            Requested("PTBS self-upgrade check");
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.ASM.PatchStatusReport
{
    public static class Entry
    {
        public static void Main()
        {
            ASMPatchStatusReportManager.Instance().Start();
        }
    }

    public class ASMPatchStatusReportManager : ModuleManager<ASMPatchStatusReportManager>
    {
        public void SendASMPatchDataToSCNow()
        {
            Requested("ASM patch data report to the Service Center");
        }

        public void SendASMPatchDeviceDataToSCNow()
        {
            Requested("ASM patch device data report to the Service Center");
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.ASM.ConfigServiceUrlManager
{
    public static class Entity
    {
        public static void Main()
        {
            ASMConfigServiceUrlManager.Instance().Start();
        }
    }

    public class ASMConfigServiceUrlManager : ModuleManager<ASMConfigServiceUrlManager>
    {
    }
}
