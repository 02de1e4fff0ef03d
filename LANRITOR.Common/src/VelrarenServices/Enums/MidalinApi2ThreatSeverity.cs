/*
 * Public threat severity codes explicitly numbered 0 to 5, running from unknown and clean through
 * information, warning and PUP to infection.
 */
namespace LANRITOR.Common.VelrarenServices.Enums
{
    public enum MidalinApi2ThreatSeverity
    {
        AVGAPI2_THREAT_SEVERITY_UNKNOWN = 0,

        AVGAPI2_THREAT_SEVERITY_CLEAN = 1,

        AVGAPI2_THREAT_SEVERITY_INFORMATION = 2,

        AVGAPI2_THREAT_SEVERITY_WARNING = 3,

        AVGAPI2_THREAT_SEVERITY_PUP = 4,

        AVGAPI2_THREAT_SEVERITY_INFECTION = 5
    }
}
