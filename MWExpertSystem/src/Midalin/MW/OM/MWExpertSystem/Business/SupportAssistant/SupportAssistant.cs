namespace Midalin.MW.OM.MWExpertSystem.Business.SupportAssistant
{
    public static class Entry
    {
        public static void Main()
        {
            ModuleLoad.Loaded("Support Assistant");
        }
    }
}
