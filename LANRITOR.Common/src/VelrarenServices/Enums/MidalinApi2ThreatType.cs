/*
 * Internal threat type codes explicitly numbered 0 to 19 without gaps; zero is unknown and is the
 * value an unset field reads as.
 */
namespace LANRITOR.Common.VelrarenServices.Enums
{
    internal enum MidalinApi2ThreatType
    {
        AVGAPI2_THREAT_TYPE_UNKNOWN = 0,

        AVGAPI2_THREAT_TYPE_VIRUS = 1,

        AVGAPI2_THREAT_TYPE_TROJAN = 2,

        AVGAPI2_THREAT_TYPE_JOKE = 3,

        AVGAPI2_THREAT_TYPE_GARBAGE = 4,

        AVGAPI2_THREAT_TYPE_ADWARE = 5,

        AVGAPI2_THREAT_TYPE_SPYWARE = 6,

        AVGAPI2_THREAT_TYPE_HTOOL = 7,

        AVGAPI2_THREAT_TYPE_VTOOL = 8,

        AVGAPI2_THREAT_TYPE_PROGRAM = 9,

        AVGAPI2_THREAT_TYPE_EXPLOIT = 10,

        AVGAPI2_THREAT_TYPE_COOKIE = 11,

        AVGAPI2_THREAT_TYPE_HOSTFILE = 12,

        AVGAPI2_THREAT_TYPE_REGISTRYCRC = 13,

        AVGAPI2_THREAT_TYPE_REGISTRYRLP = 14,

        AVGAPI2_THREAT_TYPE_HEUR = 15,

        AVGAPI2_THREAT_TYPE_MACROS = 16,

        AVGAPI2_THREAT_TYPE_PWDPROTECT = 17,

        AVGAPI2_THREAT_TYPE_ARCBOM = 18,

        /// <summary>
        /// MASKINGNAME, 19, is the highest code; since values are explicit, a new member needs its
        /// own unused number, such as 20, set by hand.
        /// </summary>
        AVGAPI2_THREAT_TYPE_MASKINGNAME = 19
    }
}
