namespace Midalin.MW.OM.DataAccess.WindowsEventNT6
{
    /// <summary>
    /// One allowed event level for a monitor. The row is identified by monitor ID plus LevelID.
    /// </summary>
    public class WindowsEventNT6MonitorLevel
    {
        public int WindowsEventNT6MonitorID { get; set; }
        public int LevelID { get; set; }

        public virtual WindowsEventNT6Monitor WindowsEventNT6Monitor { get; set; }
    }
}
