/*
 * A settable record of one synchronization run: an integer ID, start time, an optional finish
 * time, and result, update and status fields held as strings. ConsoleService returns these from
 * GetAllSyncResults and GetLatestSyncResult.
 */
using System;

namespace Midalin.Mwus.Client.DataModel
{
    public class SyncDataModel
    {
        public int ID { get; set; }
        public DateTime Started { get; set; }
        public DateTime? Finished { get; set; }
        public string Result { get; set; }
        public string NewUpdates { get; set; }
        public string RevisedUpdates { get; set; }
        public string ExpiredUpdates { get; set; }
        public DateTime? LatestDeviceCheckedIn { get; set; }
        public string SyncStatus { get; set; }
        public bool Selected { get; set; }
    }
}
