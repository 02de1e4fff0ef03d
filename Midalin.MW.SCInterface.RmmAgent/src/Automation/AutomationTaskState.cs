/*
 * Finer-grained task states, with Pending, InProgress and Error split by cause. Values are
 * implicit, from Succeeded = 0 through Cancelled = 18, so inserting a member renumbers every one
 * after it.
 */
namespace Midalin.MW.SCInterface.RmmAgent.Automation
{
    public enum AutomationTaskState
    {
        Succeeded,
        Scheduled,
        Requested,
        Pending_DeviceOffline,
        Pending_DownloadFileFromSC,
        Pending_DeviceBusy,
        InProgress_TransferFileToDevices,
        InProgress_TaskExecution,
        ScriptError,
        SystemError,
        Skipped,
        Unknown,
        Pending_Queued,
        UpgradePending,
        NotAvailable,
        ScriptMinMWVersionExceeds62AndPre62OM,
        ServiceShutdown,
        Pending_DeviceReboot,
        Cancelled
    }
}
