#region Using directives

using System;
using System.ServiceModel;
using System.Runtime.Serialization;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Object type picker enumeration that can be used under reg object instances.
    /// </summary>
    [DataContract]
    public enum RegObjectType
    {
        /// <summary>
        /// Names a registry key.
        /// </summary>
        [EnumMember]
        Key = 0,

        /// <summary>
        /// Names a value under a key.
        /// </summary>
        [EnumMember]
        Value = 1,

        /// <summary>
        /// Names the data held by a value.
        /// </summary>
        [EnumMember]
        Data = 2
    }
}
