namespace Midalin.MW.OM.MWExpertSystem.Business.BitLocker
{
    public static class Entry
    {
        public static void Main()
        {
            BitLockerManager.Instance().Start();
        }
    }

    public class BitLockerManager : ModuleManager<BitLockerManager>
    {
        public void SendBitLockerSettingsToSC()
        {
            Requested("BitLocker settings report to the Service Center");
        }
    }
}
