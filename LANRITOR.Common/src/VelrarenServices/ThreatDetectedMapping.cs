/*
 * Converts between a legacy threat-severity code and a virus-type code, both passed and returned
 * as plain ints and read through two enums. Each direction is a switch with a fallback for
 * unmatched values. The four named values map one to one, so a recognized value converted there
 * and back returns itself, for example PUP severity to PUP virus type to PUP severity.
 */
using LANRITOR.Common.VelrarenServices.Enums;

namespace LANRITOR.Common.VelrarenServices
{
    public class ThreatDetectedMapping
    {
        public static int ConvertFromLegacySeverityToVirusType(int legacySeverity)
        {
            // defaulting the unknown severity to Information -  So that it will show up on the UI as unknown
            int virusType;
            // Casting an int to an enum never fails in C#, so any unmatched integer reaches
            // default and becomes suspicious file, the same result as information severity;
            // converting that back yields information, not the original number.
            switch ((MidalinApi2ThreatSeverity)legacySeverity)
            {
                case MidalinApi2ThreatSeverity.AVGAPI2_THREAT_SEVERITY_INFORMATION:
                    virusType = (int) VelrarenVirusType.VELRAREN_VIRUS_TYPE_SUSPICIOUS_FILE;
                    break;
                case MidalinApi2ThreatSeverity.AVGAPI2_THREAT_SEVERITY_WARNING:
                    virusType = (int) VelrarenVirusType.VELRAREN_VIRUS_TYPE_SCAN_ERROR;
                    break;
                case MidalinApi2ThreatSeverity.AVGAPI2_THREAT_SEVERITY_PUP:
                    virusType = (int) VelrarenVirusType.VELRAREN_VIRUS_TYPE_PUP;
                    break;
                case MidalinApi2ThreatSeverity.AVGAPI2_THREAT_SEVERITY_INFECTION:
                    virusType = (int) VelrarenVirusType.VELRAREN_VIRUS_TYPE_MALWARE;
                    break;
                default:
                    virusType = (int) VelrarenVirusType.VELRAREN_VIRUS_TYPE_SUSPICIOUS_FILE;
                    break;
            }
            return virusType;
        }

        public static int ConvertFromVirusTypeToLegacySeverity(int virusType)
        {
            int severity;
            // defaulting the unknown virus type to Warning -  So that it will show up on the UI as unknown
            switch ((VelrarenVirusType)virusType)
            {
                // Unmatched virus types fall back to warning, the same as scan error, so the two
                // directions use different fallbacks: unknown severity becomes suspicious file,
                // unknown virus type becomes warning.
                case VelrarenVirusType.VELRAREN_VIRUS_TYPE_MALWARE:
                    severity = (int) MidalinApi2ThreatSeverity.AVGAPI2_THREAT_SEVERITY_INFECTION;
                    break;
                case VelrarenVirusType.VELRAREN_VIRUS_TYPE_SUSPICIOUS_FILE:
                    severity = (int) MidalinApi2ThreatSeverity.AVGAPI2_THREAT_SEVERITY_INFORMATION;
                    break;
                case VelrarenVirusType.VELRAREN_VIRUS_TYPE_PUP:
                    severity = (int) MidalinApi2ThreatSeverity.AVGAPI2_THREAT_SEVERITY_PUP;
                    break;
                case VelrarenVirusType.VELRAREN_VIRUS_TYPE_SCAN_ERROR:
                    severity = (int) MidalinApi2ThreatSeverity.AVGAPI2_THREAT_SEVERITY_WARNING;
                    break;
                default:
                    severity = (int)MidalinApi2ThreatSeverity.AVGAPI2_THREAT_SEVERITY_WARNING;
                    break;

            }
            return severity;
        }
    }
}
