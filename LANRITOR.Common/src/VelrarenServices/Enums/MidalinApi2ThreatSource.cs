/*
 * Internal codes for where a threat was reported from, explicitly numbered 0 to 14 without gaps,
 * with zero as the unknown default.
 */
namespace LANRITOR.Common.VelrarenServices.Enums
{
    internal enum MidalinApi2ThreatSource
    {
        AVGAPI2_THREAT_SOURCE_UNKNOWN = 0,

        AVGAPI2_THREAT_SOURCE_RESIDENT_SHIELD = 1,

        AVGAPI2_THREAT_SOURCE_NETSHIELD = 2,

        AVGAPI2_THREAT_SOURCE_API = 3,

        AVGAPI2_THREAT_SOURCE_SCAN = 4,

        AVGAPI2_THREAT_SOURCE_VIRUSVAULT = 5,

        AVGAPI2_THREAT_SOURCE_ROOTKIT = 6,

        AVGAPI2_THREAT_SOURCE_EMC = 7,

        AVGAPI2_THREAT_SOURCE_IDP = 8,

        AVGAPI2_THREAT_SOURCE_FIREWALL = 9,

        /// <summary>
        /// Codes 10 to 14 all carry the SERVER prefix and continue the run directly after 9.
        /// </summary>
        AVGAPI2_THREAT_SOURCE_SERVER_EXCH_ANTISPAM = 10,

        AVGAPI2_THREAT_SOURCE_SERVER_EXCH_SMTP_TA = 11,

        AVGAPI2_THREAT_SOURCE_SERVER_EXCH_ROUTING_TA = 12,

        AVGAPI2_THREAT_SOURCE_SERVER_EXCH_VSAPI = 13,

        AVGAPI2_THREAT_SOURCE_SERVER_SHAREPOINT = 14
    }
}
