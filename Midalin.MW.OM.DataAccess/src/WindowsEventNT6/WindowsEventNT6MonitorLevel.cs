/*
 * Join entity linking one monitor to one event level ID, keyed on the pair.
 */
namespace Midalin.MW.OM.DataAccess.WindowsEventNT6
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class WindowsEventNT6MonitorLevel
    {
        /// <summary>
        /// Column order fixes the key order, monitor ID first.
        /// </summary>
        [Key, Column(Order = 0)]
        public int WindowsEventNT6MonitorID { get; set; }
        [Key, Column(Order = 1)]
        public int LevelID { get; set; }

        public virtual WindowsEventNT6Monitor WindowsEventNT6Monitor { get; set; }
    }
}
