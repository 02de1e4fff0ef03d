/*
 * Carries a last collection time and last record ID, both nullable; the parameterless constructor
 * leaves them null.
 */
using System;

namespace Midalin.MW.OM.DataAccess.WindowsEventNT6
{
    public class EventBookmarkDTO
    {
        public DateTime? LastCollectTime { get; set; }
        public long? LastRecordID { get; set; }

        public EventBookmarkDTO() { }

        public EventBookmarkDTO(DateTime? lastCollectTime, long? lastRecordID)
        {
            this.LastCollectTime = lastCollectTime;
            this.LastRecordID = lastRecordID;
        }
    }
}
