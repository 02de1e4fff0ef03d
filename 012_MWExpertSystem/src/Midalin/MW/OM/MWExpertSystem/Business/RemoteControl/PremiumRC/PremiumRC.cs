namespace Midalin.MW.OM.MWExpertSystem.Business.RemoteControl.PremiumRC
{
    public static class Entry
    {
        public static void Main()
        {
            ModuleLoad.Loaded("Premium remote control");
        }
    }
}
