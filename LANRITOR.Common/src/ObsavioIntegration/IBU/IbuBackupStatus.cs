/*
 * Byte-backed backup statuses numbered 1 to 6; zero, the default, matches no member.
 */
namespace LANRITOR.Common.ObsavioIntegration.IBU
{
    /// <summary>
    /// Backup Status
    /// </summary>
    public enum IbuBackupStatus : byte
    {
        Completed = 1,
        CompletedWithWarnings = 2,
        CompletedWithErrors = 3,
        Canceled = 4,
        InProgress = 5,
        Missed = 6,
    }
}
