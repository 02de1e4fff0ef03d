#region Using directives

using System.ServiceModel;
using System.Runtime.Serialization;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Subset of standard-defined event opcodes.
    /// </summary>
    [DataContract]
    public enum StandardEventOpcode : short
    { 
        /// <summary>
        /// An informational event.
        /// </summary>
        [EnumMember]
        Info = 0,
        
        /// <summary>
        /// An activity start event.
        /// </summary>
        [EnumMember]
        Start = 1,
        
        /// <summary>
        /// An activity end event.
        /// </summary>
        [EnumMember]
        Stop = 2,
        
        /// <summary>
        /// A trace collection start event.
        /// </summary>
        [EnumMember]
        DataCollectionStart = 3,
        
        /// <summary>
        /// A trace collection end event.
        /// </summary>
        [EnumMember]
        DataCollectionStop = 4,
        
        /// <summary>
        /// An extension event.
        /// </summary>
        [EnumMember]
        Extension = 5,
        
        /// <summary>
        /// A response event.
        /// </summary>
        [EnumMember]
        Reply = 6,
        
        /// <summary>
        /// An activity resume event.
        /// </summary>
        [EnumMember]
        Resume = 7,
        
        /// <summary>
        /// An activity suspend event.
        /// </summary>
        [EnumMember]
        Suspend = 8,
        
        /// <summary>
        /// A transfer event.
        /// </summary>
        [EnumMember]
        Send = 9,
        
        /// <summary>
        /// A receipt event.
        /// </summary>
        [EnumMember]
        Receive = 240
    }
}
