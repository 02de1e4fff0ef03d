/*
 * Defender features that can be named: antivirus and real-time protection.
 */
namespace LANRITOR.Communication.Common.MicrosoftDefender
{
    public enum MicrosoftDefenderFeature
    {
        AntiVirus,
        RealTimeProtection
    }
}
