/*
 * Columns an event list can be sorted by, passed to GetEventLiteInfos as its sortProperty
 * argument; Level is 0 and so is the default.
 */
#region Using directives

using System.ServiceModel;
using System.Runtime.Serialization;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    [DataContract]
    public enum SortProperty
    {
        [EnumMember]                                          
        Level = 0,

        [EnumMember]
        DateLogged = 1,

        [EnumMember]
        Source = 2,

        [EnumMember]
        EventID = 3,
        
        [EnumMember]
        TaskCategory = 4
    }
}
