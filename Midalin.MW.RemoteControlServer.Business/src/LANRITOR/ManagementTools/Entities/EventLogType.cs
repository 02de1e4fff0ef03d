#region Using directives

using System.Runtime.Serialization;
using System.ServiceModel;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Used to categorize the type of event log type found.
    /// </summary>
    [DataContract]
    public enum EventLogType
    {      
        /// <summary>
        /// A channel that is by default only accessible by Administrators.
        /// </summary>
        [EnumMember]
        Administrative = 0,

        /// <summary>
        /// A channel that is by default accessible by Administrators and users that have been allowed access.  
        /// Can be enabled for debugging. Operational channels are events that can be used when executing agent tasks.
        /// </summary>
        [EnumMember]
        Operational = 1,
        
        /// <summary>
        /// Analytic channels are the busiest channels that include high frequency events and are subject to fairly 
        /// high rate of change (version to version).
        /// </summary>
        [EnumMember]
        Analytical = 2,

        /// <summary>
        /// The debug channels are for use by the developer.
        /// </summary>
        [EnumMember]
        Debug = 3,
    }
}
