/*
 * Internal HL threat action codes 0 to 4; zero is unknown and the default.
 */
namespace LANRITOR.Common.VelrarenServices.Enums
{
    internal enum MidalinApi2ThreatHLAction
    {
        AVGAPI2_THREAT_HLACTION_UNKNOWN = 0,

        AVGAPI2_THREAT_HLACTION_PROTECT_US = 1,

        AVGAPI2_THREAT_HLACTION_TRUST = 2,

        AVGAPI2_THREAT_HLACTION_RESTORE = 3,

        AVGAPI2_THREAT_HLACTION_DELETE_IN_VV = 4
    }
}
