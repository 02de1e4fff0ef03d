/*
 * Defender actions: virus definition update, quick scan or full scan.
 */
namespace LANRITOR.Communication.Common.MicrosoftDefender
{
    public enum MicrosoftDefenderBehavior
    {
        VirusDefinitionUpdate,
        QuickScan,
        FullScan
    }
}
