namespace LANRITOR.RemoteAccess
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using log4net;

    /// <summary>
    /// Add a window to listen for events from Windows Terminal Services
    /// </summary>
    [Switch("winmsgSwitch", typeof(SourceSwitch))]
    public class WinMessageReceiver : NativeWindow
    {
        #region Wtsapi32.dll

        /// <summary>
        /// Windows message constant
        /// </summary>
        private const int WM_WTSSESSION_CHANGE = 0x02B1;

        /// <summary>
        /// Show all notifications for this session
        /// </summary>
        private const int NOTIFY_FOR_THIS_SESSION = 0;

        /// <summary>
        /// The type of state change for a session
        /// </summary>
        public enum WTS_STATECHANGE
        {
            /// <summary>
            /// A session is connected to the console
            /// </summary>
            WTS_CONSOLE_CONNECT = 0x1,

            /// <summary>
            /// A session is disconnected from the console
            /// </summary>
            WTS_CONSOLE_DISCONNECT = 0x2,

            /// <summary>
            /// A session is connected to the remote server
            /// </summary>
            WTS_REMOTE_CONNECT = 0x3,

            /// <summary>
            /// A session is disconnected from the remote server
            /// </summary>
            WTS_REMOTE_DISCONNECT = 0x4,

            /// <summary>
            /// A user has logged on to a session
            /// </summary>
            WTS_SESSION_LOGON = 0x5,

            /// <summary>
            /// A user has logged off from a session
            /// </summary>
            WTS_SESSION_LOGOFF = 0x6,

            /// <summary>
            /// The session locks
            /// </summary>
            WTS_SESSION_LOCK = 0x7,

            /// <summary>
            /// The session unlocks
            /// </summary>
            WTS_SESSION_UNLOCK = 0x8,
            WTS_SESSION_REMOTE_CONTROL = 0x9
        }

        /// <summary>
        /// Class logger
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// WTSRegisterSessionNotification
        /// Registers the specified window to receive session change notifications
        /// </summary>
        /// <param name="hWnd">Handle to the window to receive session change notifications  </param>
        /// <param name="dwFlags">NOTIFY_FOR_THIS_SESSION: receive notifications for the current session only</param>
        /// <returns>TRUE if successful</returns>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSRegisterSessionNotification", SetLastError = true)]
        private static extern bool WTSRegisterSessionNotification(IntPtr hWnd, [MarshalAs(UnmanagedType.U4)] int dwFlags);

        /// <summary>
        /// WTSUnRegisterSessionNotification
        /// Unregisters the specified window so it no longer receives session change notifications
        /// </summary>
        /// <param name="hWnd">Handle to the window to receive session change notifications. </param>
        /// <returns>TRUE if successful</returns>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSUnRegisterSessionNotification")]
        private static extern bool WTSUnRegisterSessionNotification(IntPtr hWnd);

        /// <summary>
        /// WTSRegisterSessionNotification
        /// </summary>
        /// <returns>return true if successful</returns>
        public bool WTSRegisterSessionNotificationHelper()
        {
            logger.Debug("WTSRegisterSessionNotification");

            if (!WTSRegisterSessionNotification(this.Handle, WinMessageReceiver.NOTIFY_FOR_THIS_SESSION))
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                logger.ErrorFormat("WTSRegisterSessionNotification: error({0})", Marshal.GetLastWin32Error().ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// WTSUnRegisterSessionNotification
        /// </summary>
        public void WTSUnRegisterSessionNotificationHelper()
        {
            logger.Debug("WTSUnRegisterSessionNotification");

            WTSUnRegisterSessionNotification(this.Handle);
        }

        #endregion Wtsapi32.dll

        /// <summary>
        /// Total windows messages received
        /// </summary>
        private int m_totalMessages;

        /// <summary>
        /// Total WM_WTSSESSION_CHANGE windows messages received
        /// </summary>
        private int m_sessionchangeMessages;

        /// <summary>
        /// Application name
        /// </summary>
        private string m_appName;

        /// <summary>
        /// Terminal Services session id
        /// </summary>
        private int m_sessionId;

        /// <summary>
        /// Create a WinMessageReceiver - used to capture windows messages
        /// </summary>
        /// <param name="appName">Application name</param>
        /// <param name="sessionId">Terminal session id</param>
        public WinMessageReceiver(string appName, int sessionId)
        {
            this.AppName = appName;
            this.SessionId = sessionId;

            CreateParams cp = new CreateParams();
            this.CreateHandle(cp);

            this.WTSRegisterSessionNotificationHelper();
        }

        /// <summary>
        /// Gets the application name
        /// </summary>
        public string AppName
        {
            get
            {
                return this.m_appName;
            }

            private set
            {
                this.m_appName = value;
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

            private set
            {
                this.m_sessionId = value;
            }
        }

        /// <summary>
        /// OnWndProc
        /// </summary>
        /// <param name="m">Windows Message</param>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            this.m_totalMessages++;
            if (m.Msg == WM_WTSSESSION_CHANGE)
            {
                this.m_sessionchangeMessages++;
                WTSServicesEventArgs eventArgs = new WTSServicesEventArgs(this.AppName, this.SessionId);
                WTS_STATECHANGE wStateChange = (WTS_STATECHANGE)m.WParam.ToInt32();
                int sessionId = m.LParam.ToInt32();
                logger.DebugFormat("WndProc: stateChange({0}) sessionId({1})", wStateChange, sessionId);
                if (sessionId == this.SessionId)
                {
                    switch (wStateChange)
                    {
                        case WTS_STATECHANGE.WTS_CONSOLE_CONNECT:
                            this.OnConsoleConnected(eventArgs);
                            break;

                        case WTS_STATECHANGE.WTS_CONSOLE_DISCONNECT:
                            this.OnConsoleDisconnected(eventArgs);
                            break;

                        case WTS_STATECHANGE.WTS_REMOTE_CONNECT:
                            this.OnSessionConnected(eventArgs);
                            break;

                        case WTS_STATECHANGE.WTS_REMOTE_DISCONNECT:
                            this.OnSessionDisconnected(eventArgs);
                            break;

                        case WTS_STATECHANGE.WTS_SESSION_LOGON:
                            this.OnSessionLogon(eventArgs);
                            break;

                        case WTS_STATECHANGE.WTS_SESSION_LOGOFF:
                            this.OnSessionLogoff(eventArgs);
                            break;

                        case WTS_STATECHANGE.WTS_SESSION_LOCK:
                            this.OnSessionLocked(eventArgs);
                            break;

                        case WTS_STATECHANGE.WTS_SESSION_UNLOCK:
                            this.OnSessionUnlocked(eventArgs);
                            break;

                        case WTS_STATECHANGE.WTS_SESSION_REMOTE_CONTROL:
                            this.OnSessionRemoteControl(eventArgs);
                            break;
                    }
                }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Event to be raised when a session is connected to the console
        /// </summary>
        public event EventHandler<WTSServicesEventArgs> WTSConsoleConnected;

        /// <summary>
        /// Event to be raised when a session is disconnected from the console</summary>
        public event EventHandler<WTSServicesEventArgs> WTSConsoleDisconnected;

        /// <summary>
        /// Event to be raised when a remote session is connected
        /// </summary>
        public event EventHandler<WTSServicesEventArgs> WTSSessionConnected;

        /// <summary>
        /// Event to be raised when a remote session is disconnected
        /// </summary>
        public event EventHandler<WTSServicesEventArgs> WTSSessionDisconnected;

        /// <summary>
        /// Event to be raised when a user has logged on to the session
        /// </summary>
        public event EventHandler<WTSServicesEventArgs> WTSSessionLogon;

        /// <summary>
        /// Event to be raised when a user has logged off from the session
        /// </summary>
        public event EventHandler<WTSServicesEventArgs> WTSSessionLogoff;

        /// <summary>
        /// Event to be raised when the session locks
        /// </summary>
        public event EventHandler<WTSServicesEventArgs> WTSSessionLocked;

        /// <summary>
        /// Event to be raised when the session unlocks
        /// </summary>
        public event EventHandler<WTSServicesEventArgs> WTSSessionUnlocked;

        /// <summary>
        /// Event to be raised when the session remote control status changes
        /// </summary>
        public event EventHandler<WTSServicesEventArgs> WTSSessionRemoteControl;

        /// <summary>
        /// Called when Console Connected
        /// </summary>
        /// <param name="e">WTS Message</param>
        private void OnConsoleConnected(WTSServicesEventArgs e)
        {
            EventHandler<WTSServicesEventArgs> handler = this.WTSConsoleConnected;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Called when Console Disconnected
        /// </summary>
        /// <param name="e">WTS Message</param>
        private void OnConsoleDisconnected(WTSServicesEventArgs e)
        {
            EventHandler<WTSServicesEventArgs> handler = this.WTSConsoleDisconnected;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Called when Remote Session Connected
        /// </summary>
        /// <param name="e">WTS Message</param>
        private void OnSessionConnected(WTSServicesEventArgs e)
        {
            EventHandler<WTSServicesEventArgs> handler = this.WTSSessionConnected;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Called when Remote Session Disconnected
        /// </summary>
        /// <param name="e">WTS Message</param>
        private void OnSessionDisconnected(WTSServicesEventArgs e)
        {
            EventHandler<WTSServicesEventArgs> handler = this.WTSSessionDisconnected;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Called when User Logged On
        /// </summary>
        /// <param name="e">WTS Message</param>
        private void OnSessionLogon(WTSServicesEventArgs e)
        {
            EventHandler<WTSServicesEventArgs> handler = this.WTSSessionLogon;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Called when User Logged Off
        /// </summary>
        /// <param name="e">WTS Message</param>
        private void OnSessionLogoff(WTSServicesEventArgs e)
        {
            EventHandler<WTSServicesEventArgs> handler = this.WTSSessionLogoff;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Called when Windows Lock signalled
        /// </summary>
        /// <param name="e">WTS Message</param>
        private void OnSessionLocked(WTSServicesEventArgs e)
        {
            EventHandler<WTSServicesEventArgs> handler = this.WTSSessionLocked;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Called when Windows Lock Cleared
        /// </summary>
        /// <param name="e">WTS Message</param>
        private void OnSessionUnlocked(WTSServicesEventArgs e)
        {
            EventHandler<WTSServicesEventArgs> handler = this.WTSSessionUnlocked;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Called when Session Remote Controlled
        /// </summary>
        /// <param name="e">WTS Message</param>
        private void OnSessionRemoteControl(WTSServicesEventArgs e)
        {
            EventHandler<WTSServicesEventArgs> handler = this.WTSSessionRemoteControl;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
