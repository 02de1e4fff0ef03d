/*
 * Ascending or descending order as a data-contract enum; Ascending is 0, so it is the default.
 */
#region Using directives

using System.Runtime.Serialization;
using System.ServiceModel;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    [DataContract]
    public enum SortDirection
    {
        [EnumMember]
        Ascending = 0,

        [EnumMember]
        Descending = 1
    }
}
