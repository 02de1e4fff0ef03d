using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// SDK Resync data transfer object
    /// </summary>
    [Serializable]
    public class SdkElementResyncDTO
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SdkElementResyncDTO()
        {
            // Starts empty; a null list makes GetSdkElementSpecifications throw.
            SdkElements = new List<SdkElementDTO>();
        }

        /// <summary>
        /// SDK Element Type ID
        /// </summary>
        public int SdkElementTypeID { get; set; }

        /// <summary>
        /// Plugin Guid
        /// </summary>
        public Guid PluginGuid { get; set; }

        /// <summary>
        /// Device GUID
        /// </summary>
        public Guid DeviceGuid { get; set; }

        /// <summary>
        /// Checksum
        /// </summary>
        public byte[] Checksum { get; set; }

        /// <summary>
        /// SDK Element Type Name
        /// </summary>
        public string SdkElementTypeName { get; set; }

        /// <summary>
        /// List of SDK elements in this resync change set
        /// </summary>
        public List<SdkElementDTO> SdkElements { get; set; }

        /// <summary>
        /// SDK Element
        /// </summary>
        [Serializable]
        public class SdkElementDTO
        {
            /// <summary>
            /// Constructor
            /// </summary>
            public SdkElementDTO()
            {
                // Starts empty; a null list makes GetSdkElementSpecifications throw.
                Attributes = new List<SdkElementAttributeDTO>();
            }

            /// <summary>
            /// SDK Element Guid
            /// </summary>
            public Guid SdkElementGuid { get; set; }

            /// <summary>
            /// Date Created
            /// </summary>
            public DateTime DateCreated { get; set; }

            /// <summary>
            /// List of attributes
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
            /// SDK Element Attribute Type DTO
            /// </summary>
            public SdkElementAttributeTypeDTO SdkElementAttributeTypeDTO { get; set; }

            /// <summary>
            /// Value
            /// </summary>
            public object Value { get; set; }

            /// <summary>
            /// Date Modified
            /// </summary>
            public DateTime DateModified { get; set; }
        }

        /// <summary>
        /// SDK Element Attribute Type
        /// </summary>
        [Serializable]
        public class SdkElementAttributeTypeDTO
        {
            /// <summary>
            /// SDK Element Attribute Type ID
            /// </summary>
            public int SdkElementAttributeTypeID { get; set; }
        }

        /// <summary>
        /// Returns a list of SdkElementSpecifications from this data transfer object
        /// </summary>
        /// <returns>A List of SdkElementSpecification</returns>
        public List<SdkElementSpecification> GetSdkElementSpecifications()
        {
            // Every produced element and attribute is marked Unchanged, because a resync restates
            // current state instead of reporting changes.
            List<SdkElementSpecification> sdkElementSpecifications =
                new List<SdkElementSpecification>();

            foreach (SdkElementDTO sdkElementDTO in SdkElements)
            {
                SdkElementSpecification sdkElementSpecification =
                    new SdkElementSpecification();

                // Takes the creation date as the discovery date, truncated to whole seconds by the
                // setter.
                sdkElementSpecification.ChangeType = ChangeType.Unchanged;
                sdkElementSpecification.DateDiscovered = sdkElementDTO.DateCreated;
                sdkElementSpecification.DeviceGuid = DeviceGuid;
                sdkElementSpecification.SdkElementGuid = sdkElementDTO.SdkElementGuid;

                // SdkElementType stays null, because a resync carries only the type ID here, even
                // though SdkElementTypeName is available.
                sdkElementSpecification.SdkElementTypeID = SdkElementTypeID;

                // As in the change set conversion, two attributes with the same type ID on one
                // element make AddAttribute throw.
                foreach (SdkElementAttributeDTO sdkElementAttributeDTO in sdkElementDTO.Attributes)
                {
                    SdkElementAttributeSpecification sdkElementAttributeSpecification =
                        new SdkElementAttributeSpecification();
                    sdkElementAttributeSpecification.ChangeType = ChangeType.Unchanged;
                    // Uses the type ID as text for the attribute name, matching the change set
                    // conversion so names line up between the two.
                    sdkElementAttributeSpecification.AttributeName =
                        sdkElementAttributeDTO.SdkElementAttributeTypeDTO.SdkElementAttributeTypeID.ToString();
                    sdkElementAttributeSpecification.DateModified = sdkElementAttributeDTO.DateModified;
                    sdkElementAttributeSpecification.SdkElementAttributeTypeID =
                        sdkElementAttributeDTO.SdkElementAttributeTypeDTO.SdkElementAttributeTypeID;
                    sdkElementAttributeSpecification.SdkElementGuid = sdkElementDTO.SdkElementGuid;
                    // A null Value throws here. DateTime values are not given the "u" format on
                    // this path, so their text follows the current culture.
                    sdkElementAttributeSpecification.Value = sdkElementAttributeDTO.Value.ToString();

                    sdkElementSpecification.AddAttribute(sdkElementAttributeSpecification);
                }
                sdkElementSpecifications.Add(sdkElementSpecification);
            }
            return sdkElementSpecifications;
        }
    }
}
