/*
 * Entity for one Windows event monitor tied to a monitoring rule, holding its log, event ID
 * expression, enabled flag and details search options, with child rows for the levels and sources
 * it watches.
 */
namespace Midalin.MW.OM.DataAccess.WindowsEventNT6
{
    using System.Collections.Generic;

    public class WindowsEventNT6Monitor
    {
        public WindowsEventNT6Monitor()
        {
            // Collections start empty so children can be added without null checks.
            this.WindowsEventNT6MonitorLevel = new HashSet<WindowsEventNT6MonitorLevel>();
            this.WindowsEventNT6MonitorSource = new HashSet<WindowsEventNT6MonitorSource>();
        }

        public int WindowsEventNT6MonitorID { get; set; }
        public int MonitoringRuleID { get; set; }
        public string EventLog { get; set; }
        public string EventIDExpression { get; set; }
        public bool Enabled { get; set; }
        public string DetailsSearchOptions { get; set; }

        public virtual ICollection<WindowsEventNT6MonitorLevel> WindowsEventNT6MonitorLevel { get; set; }
        public virtual ICollection<WindowsEventNT6MonitorSource> WindowsEventNT6MonitorSource { get; set; }
    }
}
