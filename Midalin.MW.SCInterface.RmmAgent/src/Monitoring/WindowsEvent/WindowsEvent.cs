/*
 * One Windows event log entry for a device: the time written, log, source, event ID, message,
 * severity and a count, all settable.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.WindowsEvent
{
    [Serializable]
    public class WindowsEvent
    {
	    public Guid DeviceGuid { set; get; }
	    public DateTime TimeWritten { set; get; }
	    public string Log { set; get; }
	    public string Source { set; get; }
	    public int EventID { set; get; }
	    public string Message { set; get; }
	    public short Severity { set; get; }
        public int Count { set; get; }
    }
}
