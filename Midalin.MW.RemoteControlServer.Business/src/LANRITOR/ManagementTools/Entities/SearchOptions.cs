#region Using directives

using System;
using System.ServiceModel;
using System.Runtime.Serialization;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Determines which parts of the registry are searched.
    /// </summary>
    [DataContract]
    [Flags]
    public enum SearchOptions
    {      
        /// <summary>
        /// Search keys for the searchString.
        /// </summary>
        [EnumMember]
        Keys = 1,

        /// <summary>
        /// Search values for the searchString.
        /// </summary>
        [EnumMember]
        Values = 2,

        /// <summary>
        /// Search data for the searchString.
        /// </summary>
        [EnumMember]
        Data = 4,
    }
}
