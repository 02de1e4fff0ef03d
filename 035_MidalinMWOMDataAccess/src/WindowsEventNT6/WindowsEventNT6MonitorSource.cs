namespace Midalin.MW.OM.DataAccess.WindowsEventNT6
{
    /// <summary>
    /// One allowed event source for a monitor. The row is identified by monitor ID plus source
    /// name.
    /// </summary>
    public class WindowsEventNT6MonitorSource
    {
        public int WindowsEventNT6MonitorID { get; set; }
        public string EventSource { get; set; }

        public virtual WindowsEventNT6Monitor WindowsEventNT6Monitor { get; set; }
    }
}
