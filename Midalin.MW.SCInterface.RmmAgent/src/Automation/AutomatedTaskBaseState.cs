/*
 * Coarse task states with implicit values from Succeeded = 0 to Cancelled = 11, so inserting a
 * member renumbers every later one.
 */
using LANRITOR.Common;

namespace Midalin.MW.SCInterface.RmmAgent.Automation
{
    public enum AutomatedTaskBaseState
    {
        Succeeded,
        Scheduled,
        Pending,
        InProgress,
        Error,
        Skipped,
        Unknown,
        Requested,
        UpgradePending,
        NotAvailable,
        ScriptMinMWVersionExceeds62AndPre62OM,
        Cancelled
    }
}
