#region Using directives

using System.Runtime.Serialization;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// A mutually exclusive enumeration of supported registry value data types.
    /// </summary>
    [DataContract]
    public enum RegValueType
    {
        /// <summary>
        /// A null-terminated string. It's either a Unicode or an ANSI string, depending on whether you use the Unicode or ANSI functions.
        /// </summary>
        [EnumMember]
        REG_SZ = 1,

        /// <summary>
        /// A null-terminated string that contains unexpanded references to environment variables (for example, "%PATH%"). 
        /// It will be a Unicode or ANSI string depending on whether you use the Unicode or ANSI functions.
        /// </summary>
        [EnumMember]
        REG_EXPAND_SZ = 2,

        /// <summary>
        /// Binary data in any form.
        /// </summary>
        [EnumMember]
        REG_BINARY = 3,

        /// <summary>
        /// A 32-bit number.
        /// </summary>
        [EnumMember]
        REG_DWORD = 4,

        /// <summary>
        /// A array of null-terminated strings, terminated by two null characters.
        /// </summary>
        [EnumMember]
        REG_MULTI_SZ = 7,
        
        /// <summary>
        /// A 64-bit number.
        /// </summary>
        [EnumMember]
        REG_QWORD = 11
    }
}
