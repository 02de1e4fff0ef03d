using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    /// <summary>
    /// Specifies if the diagnostics collection should be performed on an Operations Manager or
    /// an Device Manager.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum DiagsCollectionAction
    {
        /// <summary>
        /// Collect diagnostics from an Operations Manager.
        /// </summary>
        [EnumMember]
        OM = 0,

        /// <summary>
        /// Collect diagnostics from a Device Manager.
        /// </summary>
        [EnumMember]
        DM = 1
    }
}
