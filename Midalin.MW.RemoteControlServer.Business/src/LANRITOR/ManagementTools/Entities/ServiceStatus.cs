/*
 * Lists the status values a service can report, as data-contract enum members, so they travel over
 * the service binding by member name.
 */
#region Using directives

using System.ServiceModel;
using System.Runtime.Serialization;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Defines the service status.
    /// </summary>
    [DataContract]
    public enum ServiceStatus
    {
        /// <summary>
        /// Values start at 1, so a default zero value matches no member.
        /// </summary>
        [EnumMember]
        OK = 1,

        [EnumMember]
        Error = 2,

        [EnumMember]
        Degraded = 3,

        [EnumMember]
        Unknown = 4,

        [EnumMember]
        PredictionFailed = 5,

        [EnumMember]
        Starting = 6,

        [EnumMember]
        Stopping = 7,

        [EnumMember]
        Service = 8
    }
}
