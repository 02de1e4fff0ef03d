namespace LANRITOR.RemoteAccess
{
    using System;

    /// <summary>
    /// Event data for Terminal Services session notifications
    /// </summary>
    public class WTSServicesEventArgs : EventArgs
    {
        /// <summary>
        /// Application name
        /// </summary>
        private readonly string m_appName;

        /// <summary>
        /// Terminal Services session id
        /// </summary>
        private readonly int m_sessionId;

        /// <summary>
        /// Initializes a new instance of the WTSServicesEventArgs class
        /// </summary>
        /// <param name="appName">Application name</param>
        /// <param name="sessionId">Terminal Services session id</param>
        public WTSServicesEventArgs(string appName, int sessionId)
        {
            this.m_appName = appName;
            this.m_sessionId = sessionId;
        }

        /// <summary>
        /// Gets the Application name
        /// </summary>
        public string AppName
        {
            get
            {
                return this.m_appName;
            }
        }

        /// <summary>
        /// Gets the Terminal Services session id
        /// </summary>
        public int SessionId
        {
            get
            {
                return this.m_sessionId;
            }
        }
    }
}
