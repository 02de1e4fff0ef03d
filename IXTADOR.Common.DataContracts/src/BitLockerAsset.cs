/*
 * Pairs an encryptable volume with two flags and has no serialization attributes.
 */
namespace IXTADOR.Common.DataContracts
{
    public class BitLockerAsset
    {
        public EncryptableVolumeAsset EncryptableVolume { get; set; }
        public bool IsTpmActive { get; set; }
        public bool isOsVolume { get; set; }
    }
}
