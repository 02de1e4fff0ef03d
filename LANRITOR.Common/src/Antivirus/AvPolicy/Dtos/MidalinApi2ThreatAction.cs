/*
 * Threat actions numbered implicitly from zero in declared order, so reordering changes values.
 */
namespace LANRITOR.Common.Antivirus.AvPolicy.Dtos
{
	enum MidalinApi2ThreatAction
	{
		AVGAPI2_THREAT_ACTION_UNKNOWN,
		AVGAPI2_THREAT_ACTION_CLEAN,
		AVGAPI2_THREAT_ACTION_WIPE,
		AVGAPI2_THREAT_ACTION_VVINSERT,
		AVGAPI2_THREAT_ACTION_PUPEXCEPTDEF,
		AVGAPI2_THREAT_ACTION_REMOVEROOTKIT
	}
}
