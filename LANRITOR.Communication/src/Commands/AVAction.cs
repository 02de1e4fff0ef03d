/*
 * Actions an antivirus command can request on a device; data-contract enum members serialize by
 * name, so renaming one breaks older peers.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    [DataContract]
    [Obsolete("This enum is obsolete in MW 12.1 but it is used for backward compatibility with older OMs.")]
    public enum AVAction
    {
        [EnumMember]
        ScanNow,
        [EnumMember]
        UpdateVirusDefinitions,
        [EnumMember] 
        RebootNow
    }
}
