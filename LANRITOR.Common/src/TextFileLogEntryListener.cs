/*
 * Writes each log entry's text form at Info level through the log4net logger named "Log", skipping
 * the formatting when Info is disabled.
 */
using log4net;

using System.Reflection;

namespace LANRITOR.Common
{
    public class TextFileLogEntryListener : IMWLogEntryListener
    {
        private static ILog logger = LogManager.GetLogger("Log");

        public void Write(MWLogEntry entry)
        {
            // If the static logger is null, a logger named after the declaring type is fetched and
            // kept.
            if (logger == null)
            {
                logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            }
            if (logger.IsInfoEnabled)
            {
                logger.Info(entry.ToString());
            }
        }
    }
}
