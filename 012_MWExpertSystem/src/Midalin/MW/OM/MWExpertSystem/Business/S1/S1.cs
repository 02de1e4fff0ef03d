namespace Midalin.MW.OM.MWExpertSystem.Business.S1
{
    public static class Entry
    {
        public static void Main()
        {
            ModuleLoad.Loaded("SentinelOne");
        }
    }
}
