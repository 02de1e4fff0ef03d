#region Using directives

using System.Runtime.Serialization;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Defines the level of event detail to ensure compatibility with EventLevel in System.Diagnostics.Eventing.Reader.
    /// </summary>
    [DataContract]
    public enum EventInfoType
    {
        /// <summary>
        /// Specifies a critical error message. Typically represents a system crash, boot failure, or device failure requiring immediate attention.
        /// </summary>
        [EnumMember]
        Critical,
        
        /// <summary>
        /// Specifies an error message. Typically represents failure of a task or feature.
        /// </summary>
        [EnumMember]
        Error,

        /// <summary>
        /// Specifies a warning message. Typically represents a success that might lead to a failure or something that might require attention.
        /// </summary>
        [EnumMember]
        Warning,

        /// <summary>
        /// Specifies an information message. Typically represents a success or normal event.
        /// </summary>
        [EnumMember]
        Information,

        /// <summary>
        /// Specifies a custom bool value.  This value has not been used by many event logs.
        /// </summary>
        [EnumMember]
        Custom,
        
        /// <summary>
        /// Specifies a bool for an EventID and EventRecordID that are not set
        /// </summary>
        [EnumMember]
        None
    }
}
