/*
 * Data-contract error codes for remote operations; Unknown is 0, so an unset field of this type
 * reads as Unknown.
 */
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    [DataContract]
    public enum RmtErrorCode
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        NetFrameworkMissing = 1,
        [EnumMember]
        AdminShareError = 2,
        [EnumMember]
        WmiException = 3,
        [EnumMember]
        WsManException = 4
    }
}
