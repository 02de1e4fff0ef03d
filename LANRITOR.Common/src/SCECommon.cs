/*
 * Holds the resolution note text for alerts cleared by SCE and a byte resolution state where Open
 * is 0 and Closed is 255.
 */
namespace LANRITOR.Common
{
    public class SCECommon
    {
        public const string ResolutionNoteAlertClearedBySCE = "Alert cleared by SCE";

        public enum ResolutionState : byte
        {
            Open = 0,
            Closed = byte.MaxValue,
        }
    }
}
