/*
 * Severity levels numbered implicitly from zero upward in declared order, UNKNOWN first.
 */
namespace LANRITOR.Common.Antivirus.AvPolicy.Dtos
{
	enum MidalinApi2ThreatSeverity
	{
		AVGAPI2_THREAT_SEVERITY_UNKNOWN,
		AVGAPI2_THREAT_SEVERITY_CLEAN,
		AVGAPI2_THREAT_SEVERITY_INFORMATION,
		AVGAPI2_THREAT_SEVERITY_WARNING,
		AVGAPI2_THREAT_SEVERITY_PUP,
		AVGAPI2_THREAT_SEVERITY_INFECTION
	}
}
