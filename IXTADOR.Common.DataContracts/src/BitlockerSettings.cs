namespace IXTADOR.Common.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an encryption drive of BitLocker.
    /// </summary>
    [DataContract]
    [Serializable]
    public class BitLockerSettings
    {
        /// <summary>
        /// Represents the deviceGuid
        /// </summary>
        public Guid DeviceGuid { get; set; }

        /// <summary>
        /// Represents the RecoveryPassword
        /// </summary>
        public string RecoveryKey { get; set; }

        /// <summary>
        /// Represents True if Bitlocker is to be enabled, false otherwise
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Represents True if only encrypt used drive space, false if encrypt all drive space
        /// </summary>
        public bool EncryptUsedOnly { get; set; }

        /// <summary>
        /// Represents True if generate new recovery key, false to auto-select recovery key
        /// </summary>
        public bool GenerateKey { get; set; }

        /// <summary>
        /// Represents the DriveLetter
        /// </summary>
        public string DriveLetter { get; set; }


        /// <summary>
        /// These four members also lack [DataMember] and are affected the same way.
        /// </summary>
        public string SiteName { get; set; }
        public string DeviceName { get; set; }
        public DateTime Modified { get; set; }
        public bool NeedsUpdate { get; set; }


    }
}
