/*
 * Holds a device GUID, a drive letter and a key string for one drive. Its properties carry no
 * [DataMember], although the class has [DataContract].
 */
namespace IXTADOR.Common.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an Assets Bitlocker Drives
    /// </summary>
    [DataContract]
    [Serializable]
    public class BitlockerRecoveryKeyAsset
    {

        public BitlockerRecoveryKeyAsset RecoveryKey { get; set; }
        public Guid DeviceGuid { get; set; }
        public string DriveLetter { get; set; }
        public string BitlockerRecoveryKey { get; set; }

    }
}
