using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// SDK Element Type DTO
    /// </summary>
    [Serializable]
    public class SdkElementTypeDTO
    {
        /// <summary>
        /// Both fields are set once at construction and are read-only afterwards.
        /// </summary>
        private Guid pluginGuid;
        private SdkElementType sdkElementType;

        /// <summary>
        /// SDK Element Type DTO
        /// </summary>
        public SdkElementTypeDTO(Guid pluginGuid, SdkElementType sdkElementType)
        {
            this.pluginGuid = pluginGuid;
            this.sdkElementType = sdkElementType;
        }

        /// <summary>
        /// Plugin Guid
        /// </summary>
        public Guid PluginGuid
        {
            get { return pluginGuid; }
        }

        /// <summary>
        /// SDK Element Type
        /// </summary>
        public SdkElementType SdkElementType
        {
            get { return sdkElementType; }
        }
    }
}
