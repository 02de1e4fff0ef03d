/*
 * Internal scan-result actions; most codes are n times 0x1000000 for n from 1 to 9, so they are
 * counted values, not bit flags: ASK_USER combined with DELETE_FILE gives 0x3000000, which is
 * REPAIR.
 */
namespace LANRITOR.Common.VelrarenServices.Enums
{
    /// <summary>
    /// Enum: VelrarenVirusAction
    /// DESC: Enumerates the possible actions definable for virus scan results.
    /// </summary>
    internal enum VelrarenVirusAction
    {
        VELRAREN_VIRUS_ACTION_NO_ACTION = 0,

        VELRAREN_VIRUS_ACTION_ASK_USER = 0x1000000,

        VELRAREN_VIRUS_ACTION_DELETE_FILE = 0x2000000,

        VELRAREN_VIRUS_ACTION_REPAIR = 0x3000000,

        VELRAREN_VIRUS_ACTION_STOP_PROCESSING = 0x4000000,

        VELRAREN_VIRUS_ACTION_MOVE_FILE = 0x5000000,

        VELRAREN_VIRUS_ACTION_MOVE_FILE_TO_CHEST = 0x6000000,

        VELRAREN_VIRUS_ACTION_SCAN_FILE = 0x7000000,

        VELRAREN_VIRUS_ACTION_DO_NOTHING = 0x8000000,

        VELRAREN_VIRUS_ACTION_FIX_AUTOMATICALLY = 0x9000000,

        /// <summary>
        /// 0x64 is 100, below 0x1000000, so it overlaps no other member.
        /// </summary>
        VELRAREN_VIRUS_ACTION_BLOCKED = 0x0064
    }
}
