/*
 * Public virus result types 0 to 3; an unset field reads as MALWARE, value 0.
 */
namespace LANRITOR.Common.VelrarenServices.Enums
{
    public enum VelrarenVirusType
    {
        VELRAREN_VIRUS_TYPE_MALWARE = 0,

        VELRAREN_VIRUS_TYPE_SUSPICIOUS_FILE = 1,

        VELRAREN_VIRUS_TYPE_PUP = 2,

        VELRAREN_VIRUS_TYPE_SCAN_ERROR = 3
    }
}
