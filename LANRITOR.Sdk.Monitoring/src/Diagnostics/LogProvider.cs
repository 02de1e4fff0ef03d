namespace LANRITOR.Sdk.Monitoring.Diagnostics
{
    /// <summary>
    /// Facilitates logging messages on the server, to the Windows Event Log.
    /// </summary>
    /// <remarks>
    /// You can use the methods of this class to facilitate troubleshooting 
    /// errors and capturing diagnostic information. This object is disabled
    /// by default and must be explicitly enabled by the MSP, from the 
    /// Management Settings -> Server Operations screen. 
    /// </remarks>
    public static class LogProvider
    {
        private static volatile ILogger logger;

        /// <summary>
        /// Gets a logger instance that extension code can use to log diagnostic information.
        /// </summary>
        /// <returns></returns>
        public static ILogger GetLogger()
        {
            return logger;
        }

        internal static void SetLogger(ILogger log)
        {
            logger = log;
        }
    }
}
