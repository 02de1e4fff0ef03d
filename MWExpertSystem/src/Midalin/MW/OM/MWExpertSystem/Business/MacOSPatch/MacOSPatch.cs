namespace Midalin.MW.OM.MWExpertSystem.Business.MacOSPatch
{
    public static class Entry
    {
        public static void Main()
        {
            MacOSPatchManager.Instance().Start();
        }
    }

    public class MacOSPatchManager : ModuleManager<MacOSPatchManager>
    {
    }
}
