/*
 * Carries one installed software entry of a device as a data contract. Apart from the IDs, the
 * GUIDs, the skip counter and the two dates, every member is a free-form string sent under its
 * property name.
 */
namespace IXTADOR.Common.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an IXTADOR software asset data contract
    /// </summary>
    [DataContract]
    [Serializable]
    public class SoftwareAsset
    {
        [DataMember]
        public int DeviceId { get; set; }

        [DataMember]
        public Guid DeviceGuid { get; set; }

        [DataMember]
        public Guid AssetGuid { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        public string AssignmentType { get; set; }

        [DataMember]
        public string ExecutableDescription { get; set; }

        [DataMember]
        public string ExecutablePath { get; set; }

        [DataMember]
        public string ExecutableVersion { get; set; }

        /// <summary>
        /// Non-nullable, so software with no known install date is sent as DateTime.MinValue, not
        /// null.
        /// </summary>
        [DataMember]
        public DateTime InstallDate { get; set; }

        [DataMember]
        public string InstallLocation { get; set; }

        [DataMember]
        public string InstallSource { get; set; }

        [DataMember]
        public string InstallState { get; set; }

        /// <summary>
        /// LastUsed and TimesUsed are strings, not a date and a number, so this contract does no
        /// parsing or range check on them.
        /// </summary>
        [DataMember]
        public string LastUsed { get; set; }

        [DataMember]
        public string LocalPackage { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string PackageCode { get; set; }

        [DataMember]
        public string PackageName { get; set; }

        [DataMember]
        public string ProductID { get; set; }

        [DataMember]
        public string ProductLanguage { get; set; }

        [DataMember]
        public string RegisteredCompany { get; set; }

        [DataMember]
        public string RegisteredOwner { get; set; }

        [DataMember]
        public string SoftwareID { get; set; }

        [DataMember]
        public string TimesUsed { get; set; }

        [DataMember]
        public string Vendor { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// SkippedUpdateCount and Updated also appear, with the same types, on the CPU, fixed-disk
        /// and network-card contracts.
        /// </summary>
        [DataMember]
        public int SkippedUpdateCount { get; set; }

        [DataMember]
        public DateTime Updated { get; set; }
    }
}
