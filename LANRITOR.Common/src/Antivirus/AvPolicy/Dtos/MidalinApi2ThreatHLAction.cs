/*
 * High-level threat actions, implicitly numbered from zero; UNKNOWN is zero and the default.
 */
namespace LANRITOR.Common.Antivirus.AvPolicy.Dtos
{
	enum MidalinApi2ThreatHLAction
	{
		AVGAPI2_THREAT_HLACTION_UNKNOWN,
		AVGAPI2_THREAT_HLACTION_PROTECT_US,
		AVGAPI2_THREAT_HLACTION_TRUST,
		AVGAPI2_THREAT_HLACTION_RESTORE,
		AVGAPI2_THREAT_HLACTION_DELETE_IN_VV
	}
}
