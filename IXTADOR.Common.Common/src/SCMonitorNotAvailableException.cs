/*
 * Exception whose fixed message says the monitor is not running on the current machine.
 */
using System;

namespace IXTADOR.Common.Common
{
    [Serializable]
    public class SCMonitorNotAvailableException : Exception
    {
        public SCMonitorNotAvailableException() : base($"The SCMonitor is not running on {Environment.MachineName}")
        {
        }
    }
}
