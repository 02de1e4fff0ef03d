using Midalin.MW.OM.Business.Security.Cryptography;
using Midalin.MW.OM.DataAccess.BitLocker;
using LANRITOR.Security.Cryptography;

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
        /// <summary>Hands the stored BitLocker settings and the encryptable volumes to the Service Center.</summary>
        public void SendBitLockerSettingsToSC()
        {
            Requested("BitLocker settings report to the Service Center");
            var settings = new BitLockerSettingsDataProvider(new CryptoService(new OnsiteManagerKeyContainer())).GetBitLockerSettings();
            var volumes = new EncryptableVolumeDataProvider().GetEncryptableVolumeAssets();
            var data = new LANRITOR.Communication.Commands.UpdateBitLockerSettingsCommandData();
            foreach (var setting in settings)
                data.BitLockerSettings.Rows.Add(data.Convert(setting));
            Communication.ServiceCenter.Instance.SendData(data);
            Communication.ServiceCenter.Instance.SendData(volumes);
            logger.Info("BitLocker: " + settings.Count + " settings, " + volumes.Count + " volumes sent");
        }
    }
}
