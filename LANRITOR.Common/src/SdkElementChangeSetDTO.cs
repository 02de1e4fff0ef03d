using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// SDK Element Changeset Data Transfer Object
    /// </summary>
    [Serializable]
    public class SdkElementChangeSetDTO
    {
        /// <summary>
        /// The type ID, checksum and change set date are fixed at construction; only the device
        /// GUID can be replaced afterwards.
        /// </summary>
        private int sdkElementTypeID;
        private Guid deviceGuid;
        private byte[] checksum;
        private DateTime changesetDate;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sdkElementTypeID">SDK Element Type ID</param>
        /// <param name="deviceGuid">Device GUID</param>
        /// <param name="checksum">Checksum</param>
        public SdkElementChangeSetDTO(int sdkElementTypeID, Guid deviceGuid, byte[] checksum)
        {
            this.sdkElementTypeID = sdkElementTypeID;
            this.deviceGuid = deviceGuid;
            this.checksum = checksum;
            // Stamped with the UTC time of construction and not truncated here; seconds are
            // dropped only when the value reaches a specification setter that truncates.
            changesetDate = DateTime.UtcNow;
            // Starts empty so callers can add elements without a null check; replacing the list
            // with null makes the conversion methods throw.
            SdkElements = new List<SdkElementDTO>();
        }

        /// <summary>
        /// SDK Element Type ID
        /// </summary>
        public int SdkElementTypeID
        {
            get { return sdkElementTypeID; }
        }

        /// <summary>
        /// Device GUID
        /// </summary>
        public Guid DeviceGuid
        {
            get { return deviceGuid; }
            set { deviceGuid = value; }
        }

        /// <summary>
        /// Checksum
        /// </summary>
        public byte[] Checksum
        {
            get { return checksum; }
        }

        /// <summary>
        /// Change set date
        /// </summary>
        public DateTime ChangeSetDate
        {
            get { return changesetDate; }
        }

        /// <summary>
        /// List of SDK Elements in this change set
        /// </summary>
        public List<SdkElementDTO> SdkElements { get; set; }

        /// <summary>
        /// Builds one specification per element, in list order. The type name is filled with the
        /// type ID as text, since this object carries no type name.
        /// </summary>
        private List<SdkElementSpecification> GetSdkElementSpecifications()
        {
            List<SdkElementSpecification> sdkElementSpecs = new List<SdkElementSpecification>();

            foreach (SdkElementDTO sdkService in SdkElements)
            {
                // Every element gets the change set date as its discovery date; the DateDiscovered
                // setter drops the sub-second part.
                SdkElementSpecification sdkElementSpecification = new SdkElementSpecification(sdkElementTypeID, sdkElementTypeID.ToString(),
                                                                                               sdkService.SdkElementGuid, deviceGuid, changesetDate, sdkService.ChangeType);

                // Attribute names are the attribute type ID as text, so two attributes sharing a
                // type ID on one element make AddAttribute throw on the duplicate key.
                foreach (SdkElementAttributeDTO sdkServiceAttribute in sdkService.Attributes)
                {
                    // A null Value, or a null attribute type DTO, throws here, because the
                    // attribute specification constructor calls GetType or ToString on the value.
                    // DateTime values are formatted with the "u" pattern and everything else with
                    // ToString.
                    SdkElementAttributeSpecification sdkServiceAttributeSpecification = new SdkElementAttributeSpecification(sdkServiceAttribute.SdkElementAttributeTypeDTO.SdkElementAttributeTypeID, sdkServiceAttribute.SdkElementAttributeTypeDTO.SdkElementAttributeTypeID.ToString(),
                                                                                                                              sdkServiceAttribute.Value, null, ChangeSetDate, sdkServiceAttribute.ChangeType, sdkService.SdkElementGuid);
                    sdkElementSpecification.AddAttribute(sdkServiceAttributeSpecification);
                }
                sdkElementSpecs.Add(sdkElementSpecification);
            }

            return sdkElementSpecs;
        }

        /// <summary>
        /// Returns an SdkElementChangeSet object from this SdkElementChangeSetDTO
        /// </summary>
        /// <returns>An SdkElementChangeSet instance</returns>
        public SdkElementChangeSet GetSdkElementChangeSet()
        {
            // Passes the raw change set date; the SdkElementChangeSet constructor stores it
            // without truncation, unlike its ChangeSetDate setter.
            SdkElementChangeSet changeSet = new SdkElementChangeSet(sdkElementTypeID, deviceGuid, checksum, changesetDate);
            // Replaces the empty list created by the SdkElementChangeSet constructor.
            changeSet.SdkElements = GetSdkElementSpecifications();
            return changeSet;
        }

        /// <summary>
        /// SDK Element Object
        /// </summary>
        [Serializable]
        public class SdkElementDTO
        {
            /// <summary>
            /// Fixed at construction; there is no setter.
            /// </summary>
            private Guid sdkElementGuid;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="sdkElementGuid">Sdk Element GUID</param>
            /// <param name="changeType">Change Type</param>
            public SdkElementDTO(Guid sdkElementGuid, ChangeType changeType)
            {
                this.sdkElementGuid = sdkElementGuid;
                ChangeType = changeType;
                Attributes = new List<SdkElementAttributeDTO>();
            }

            /// <summary>
            /// Sdk Element GUID
            /// </summary>
            public Guid SdkElementGuid
            {
                get { return sdkElementGuid; }
            }

            /// <summary>
            /// Change Type
            /// </summary>
            public ChangeType ChangeType { get; set; }

            /// <summary>
            /// List of SDK Element Attributes
            /// </summary>
            public List<SdkElementAttributeDTO> Attributes { get; set; }
        }

        /// <summary>
        /// SDK Element Attribute
        /// </summary>
        [Serializable]
        public class SdkElementAttributeDTO
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="sdkElementAttributeTypeDTO">SDK Element Attribute Type DTO</param>
            /// <param name="changeType">Change Type</param>
            /// <param name="value">Value</param>
            public SdkElementAttributeDTO(SdkElementAttributeTypeDTO sdkElementAttributeTypeDTO,
                ChangeType changeType, object value)
            {
                SdkElementAttributeTypeDTO = sdkElementAttributeTypeDTO;
                ChangeType = changeType;
                Value = value;
            }

            /// <summary>
            /// SdkElementAttributeTypeDTO
            /// </summary>
            public SdkElementAttributeTypeDTO SdkElementAttributeTypeDTO { get; set; }

            /// <summary>
            /// Change Type
            /// </summary>
            public ChangeType ChangeType { get; set; }

            /// <summary>
            /// Value
            /// </summary>
            public object Value { get; set; }
        }

        /// <summary>
        /// SDK Element Attribute Type
        /// </summary>
        [Serializable]
        public class SdkElementAttributeTypeDTO
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="sdkElementAttributeTypeID">SDK Element Attribute Type ID</param>
            public SdkElementAttributeTypeDTO(int sdkElementAttributeTypeID)
            {
                SdkElementAttributeTypeID = sdkElementAttributeTypeID;
            }

            /// <summary>
            /// SDK Element Attribute Type ID
            /// </summary>
            public int SdkElementAttributeTypeID { get; set; }
        }
    }
}
