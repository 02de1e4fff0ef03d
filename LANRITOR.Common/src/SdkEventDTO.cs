using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// Sdk Event DTO
    /// </summary>
    [Serializable]
    public class SdkEventDTO
    {
        /// <summary>
        /// Plugin Guid
        /// </summary>
        public Guid PluginGuid { get; set; }

        /// <summary>
        /// Device Guid
        /// </summary>
        public Guid DeviceGuid { get; set; }

        /// <summary>
        /// Schema Name
        /// </summary>
        public string SchemaName { get; set; }

        /// <summary>
        /// SDK Event Type Name
        /// </summary>
        public string SdkEventTypeName { get; set; }

        /// <summary>
        /// Date Created
        /// </summary>
        public DateTime DateCreated { get; set; }

        /// <summary>
        /// Attributes
        /// </summary>
        public List<SdkEventAttributeDTO> Attributes { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkEventDTO(Guid pluginGuid, Guid devGuid, string eventTypeName, List<SdkEventAttributeDTO> meAttributes,
            DateTime creationDateTime) : this(pluginGuid, devGuid, null, eventTypeName, meAttributes, creationDateTime)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkEventDTO(Guid pluginGuid, Guid devGuid, string schemaName, string eventTypeName, List<SdkEventAttributeDTO> meAttributes,
            DateTime creationDateTime)
        {
            PluginGuid = pluginGuid;
            DeviceGuid = devGuid;
            SchemaName = schemaName;
            SdkEventTypeName = eventTypeName;
            // Stores the caller's list reference as is, with no copy; a null list stays null.
            Attributes = meAttributes;
            // Not truncated to seconds, unlike the specification timestamps.
            DateCreated = creationDateTime;
        }
    }
}
