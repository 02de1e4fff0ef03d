using log4net;
using LANRITOR.Common;

namespace LANRITOR.Security.Authentication.Logging
{
    /// <summary>
    /// The log listener for errors meant for the Service Center. The upload itself belongs to the
    /// Service Center link (its error reporting service); until it is joined the entries go to
    /// the log4net logger "ServiceCenterErrorLogging".
    /// </summary>
    public class ServiceCenterErrorLogging : IMWLogEntryListener
    {
        private static readonly ILog logger = LogManager.GetLogger("ServiceCenterErrorLogging");

        public void Write(MWLogEntry entry)
        {
            logger.Error(entry.ToString());
        }
    }
}
