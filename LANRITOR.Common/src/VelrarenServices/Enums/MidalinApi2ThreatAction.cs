/*
 * Internal threat action codes explicitly numbered 0 to 5; zero, the default value of an unset
 * field, is the unknown action.
 */
namespace LANRITOR.Common.VelrarenServices.Enums
{
    internal enum MidalinApi2ThreatAction
    {
        AVGAPI2_THREAT_ACTION_UNKNOWN = 0,

        AVGAPI2_THREAT_ACTION_CLEAN = 1,

        AVGAPI2_THREAT_ACTION_WIPE = 2,

        AVGAPI2_THREAT_ACTION_VVINSERT = 3,

        AVGAPI2_THREAT_ACTION_PUPEXCEPTDEF = 4,

        AVGAPI2_THREAT_ACTION_REMOVEROOTKIT = 5
    }
}
