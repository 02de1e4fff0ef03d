/*
 * Records the timing of one scan run: its start and end times and its length in whole seconds,
 * keyed by RunID alone. A static factory method fills all four values in one call. The
 * parameterless constructor leaves them at their defaults.
 */
using System;
using System.Diagnostics;

using LANRITOR.Common.DbMetadata;
using LANRITOR.DataAccess.Sql;
using log4net;

namespace Midalin.MW.OM.DataAccess.Discovery
{
    [AllowsSelectStar]
    public class DiscoveryScanResult
    {
        /// <summary>
        /// Leaves RunID and ScanDurationInSeconds at 0, and both times at DateTime.MinValue.
        /// </summary>
        public DiscoveryScanResult()
        {
        }

        /// <summary>
        /// Takes the duration as its own argument instead of working it out from the two times, so
        /// the caller must keep them consistent. For example, a start at 10:00:00 and an end at
        /// 10:01:30 match a value of 90.
        /// </summary>
        public static DiscoveryScanResult CreateDiscoveryScanResult(int runID, System.DateTime timeScanStarted, System.DateTime timeScanEnded, int scanDurationInSeconds)
        {
            DiscoveryScanResult discoveryScanResult = new DiscoveryScanResult();
            discoveryScanResult.RunID = runID;
            discoveryScanResult.TimeScanStarted = timeScanStarted;
            discoveryScanResult.TimeScanEnded = timeScanEnded;
            discoveryScanResult.ScanDurationInSeconds = scanDurationInSeconds;
            return discoveryScanResult;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int runID;
        /// <summary>
        /// The only property carrying PkMember.
        /// </summary>
        [PkMember]
        public int RunID
        {
            get { return this.runID; }
            set { this.runID = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime timeScanStarted;
        public DateTime TimeScanStarted
        {
            get { return this.timeScanStarted; }
            set { this.timeScanStarted = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime timeScanEnded;
        public DateTime TimeScanEnded
        {
            get { return this.timeScanEnded; }
            set { this.timeScanEnded = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int scanDurationInSeconds;
        /// <summary>
        /// An int of whole seconds, so any fraction of a second between the two times is not kept.
        /// </summary>
        public int ScanDurationInSeconds
        {
            get { return this.scanDurationInSeconds; }
            set { this.scanDurationInSeconds = value; }
        }
    }

}
