using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// SDK Event Type
    /// </summary>
    [Serializable]
    public class SdkEventType
    {
        /// <summary>
        /// SDK Event Type ID
        /// </summary>
        public int SdkEventTypeID { get; set; }

        /// <summary>
        /// Type Name
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// Plugin Guid
        /// </summary>
        public Guid PluginGuid { get; set; }

        /// <summary>
        /// SDK Event Attribute Types
        /// </summary>
        public List<SdkEventAttributeType> SdkEventAttributeTypes { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkEventType()
        {
            // Only this constructor guarantees a non-null list; the other one stores whatever list
            // it is given.
            SdkEventAttributeTypes = new List<SdkEventAttributeType>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SdkEventType(Guid pluginGuid, string typeName, List<SdkEventAttributeType> sdkEventAttributeTypes)
        {
            PluginGuid = pluginGuid;
            TypeName = typeName;
            // Stores the caller's list reference, which may be null; SdkEventTypeID stays 0.
            SdkEventAttributeTypes = sdkEventAttributeTypes;
        }
    }
}
