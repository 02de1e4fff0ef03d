/*
 * Process-wide holder for one ILogger: Instance lazily creates the single provider, assembly code
 * installs the logger via SetLogger, and GetLogger returns null before that.
 */
namespace LANRITOR.Sdk.Diagnostics
{
    public class LogProvider
    {
        private ILogger logger;
        private static volatile LogProvider instance;

        public static LogProvider Instance
        {
            get
            {
                // The second null test under the lock, together with the volatile field, stops two
                // first callers from creating two instances.
                if (instance == null)
                {
                    lock (typeof(LogProvider))
                    {
                        if (instance == null)
                        {
                            instance = new LogProvider();
                        }
                    }
                }

                return instance;
            }
        }

        public ILogger GetLogger()
        {
            return logger;
        }

        internal void SetLogger(ILogger log)
        {
            logger = log;
        }
    }
}
