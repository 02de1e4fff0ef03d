namespace LANRITOR.Common
{
    /// <summary>
    /// The work a WorkItem runs on a MwThreadPool thread.
    /// </summary>
    public delegate void RunTask();

    public delegate void OverloadStateChangedHandler(object sender, OverloadStateChangedEventArgs e);

    public enum WorkItemStatus
    {
        Unknown,
        Queued,
        Processing,
        Completed,
        Aborted,
        Error
    }
}
