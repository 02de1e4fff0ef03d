namespace LANRITOR.RemoteAccess
{
    using log4net;
    using System;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Wrapper for WTS api calls
    /// </summary>
    public class WTSServices
    {
        /// <summary>
        /// AF_FAMILY: Address family of terminal client
        /// </summary>
        public enum AF_FAMILY
        {
            /// <summary>
            /// AF_UNSPEC (0): Address family unspecified
            /// </summary>
            AF_UNSPEC = 0,

            /// <summary>
            /// AF_INET (2): IP V4
            /// </summary>
            AF_INET = 2,

            /// <summary>
            /// AF_INET6 (23): IP V6
            /// </summary>
            AF_INET6 = 23
        }

        /// <summary>
        /// WTS_CONNECTSTATE_CLASS: Connection state of a Terminal Services session
        /// </summary>
        private enum WTS_CONNECTSTATE_CLASS
        {
            /// <summary>
            /// WTSActive: User logged on to WinStation</summary>
            WTSActive,

            /// <summary>
            /// WTSConnected: WinStation connected to client</summary>
            WTSConnected,

            /// <summary>
            /// WTSConnectQuery: In the process of connecting to client</summary>
            WTSConnectQuery,

            /// <summary>
            /// WTSShadow: Shadowing another WinStation</summary>
            WTSShadow,

            /// <summary>
            /// WTSDisconnected: WinStation logged on without client</summary>
            WTSDisconnected,

            /// <summary>
            /// WTSIdle: Waiting for client to connect</summary>
            WTSIdle,

            /// <summary>
            /// WTSListen: WinStation is listening for connection</summary>
            WTSListen,

            /// <summary>
            /// WTSReset: WinStation is being reset</summary>
            WTSReset,

            /// <summary>
            /// WTSDown: WinStation is down due to error</summary>
            WTSDown,

            /// <summary>
            /// WTSInit: WinStation in initialization</summary>
            WTSInit
        }

        /// <summary>
        /// WTS_ID: WTSSendMessage MessageBox button press
        /// </summary>
        private enum WTS_ID
        {
            /// <summary>
            /// WTS_ID_OK
            /// </summary>
            WTS_ID_OK = 1,

            /// <summary>
            /// WTS_ID_CANCEL
            /// </summary>
            WTS_ID_CANCEL,

            /// <summary>
            /// WTS_ID_ABORT
            /// </summary>
            WTS_ID_ABORT,

            /// <summary>
            /// WTS_ID_RETRY
            /// </summary>
            WTS_ID_RETRY,

            /// <summary>
            /// WTS_ID_IGNORE
            /// </summary>
            WTS_ID_IGNORE,

            /// <summary>
            /// WTS_ID_YES
            /// </summary>
            WTS_ID_YES,

            /// <summary>
            /// WTS_ID_NO
            /// </summary>
            WTS_ID_NO
        }

        /// <summary>
        /// WTSINFOCLASS: contains the type of information to be retrieved in a call to the WTSQuerySessionInformation
        /// </summary>
        public enum WTS_INFO_CLASS
        {
            /// <summary>
            /// WTSInitialProgram
            /// </summary>
            WTSInitialProgram,

            /// <summary>
            /// WTSApplicationName
            /// </summary>
            WTSApplicationName,

            /// <summary>
            /// WTSWorkingDirectory
            /// </summary>
            WTSWorkingDirectory,

            /// <summary>
            /// WTSOEMId
            /// </summary>
            WTSOEMId,

            /// <summary>
            /// WTSSessionId
            /// </summary>
            WTSSessionId,

            /// <summary>
            /// WTSUserName
            /// </summary>
            WTSUserName,

            /// <summary>
            /// WTSWinStationName
            /// </summary>
            WTSWinStationName,

            /// <summary>
            /// WTSDomainName
            /// </summary>
            WTSDomainName,

            /// <summary>
            /// WTSConnectState
            /// </summary>
            WTSConnectState,

            /// <summary>
            /// WTSClientBuildNumber
            /// </summary>
            WTSClientBuildNumber,

            /// <summary>
            /// WTSClientName
            /// </summary>
            WTSClientName,

            /// <summary>
            /// WTSClientDirectory
            /// </summary>
            WTSClientDirectory,

            /// <summary>
            /// WTSClientProductId
            /// </summary>
            WTSClientProductId,

            /// <summary>
            /// WTSClientHardwareId
            /// </summary>
            WTSClientHardwareId,

            /// <summary>
            /// WTSClientAddress
            /// </summary>
            WTSClientAddress,

            /// <summary>
            /// WTSClientDisplay
            /// </summary>
            WTSClientDisplay,

            /// <summary>
            /// WTSClientProtocolType
            /// </summary>
            WTSClientProtocolType,

            /// <summary>
            /// WTSIdleTime
            /// </summary>
            WTSIdleTime,

            /// <summary>
            /// WTSLogonTime
            /// </summary>
            WTSLogonTime,

            /// <summary>
            /// WTSIncomingBytes
            /// </summary>
            WTSIncomingBytes,

            /// <summary>
            /// WTSOutgoingBytes
            /// </summary>
            WTSOutgoingBytes,

            /// <summary>
            /// WTSIncomingFrames
            /// </summary>
            WTSIncomingFrames,

            /// <summary>
            /// WTSOutgoingFrames
            /// </summary>
            WTSOutgoingFrames,

            /// <summary>
            /// WTSClientInfo
            /// </summary>
            WTSClientInfo,

            /// <summary>
            /// WTSSessionInfo
            /// </summary>
            WTSSessionInfo
        }

        /// <summary>
        /// WTS_MB: Use WTSSendMessage to display message boxes that display the message specified by the pMessage parameter in the title bar and show the buttons indicated by the Style parameter.
        /// </summary>
        private enum WTS_MB
        {
            /// <summary>
            /// WTS_MB_OK: Displays the message box with an OK button
            /// </summary>
            WTS_MB_OK,

            /// <summary>
            /// WTS_MB_OKCANCEL: Displays the message box with OK and Cancel buttons.
            /// </summary>
            WTS_MB_OKCANCEL,

            /// <summary>
            /// WTS_MB_ABORTRETRYIGNORE: Displays the message box with Abort, Retry, and Ignore buttons.
            /// </summary>
            WTS_MB_ABORTRETRYIGNORE,

            /// <summary>
            /// WTS_MB_YESNOCANCEL: Displays the message box with Yes, No, and Cancel buttons.
            /// </summary>
            WTS_MB_YESNOCANCEL,

            /// <summary>
            /// WTS_MB_YESNO: Displays the message box with Yes and No buttons.
            /// </summary>
            WTS_MB_YESNO,

            /// <summary>
            /// WTS_MB_RETRYCANCEL: Displays the message box with Retry and Cancel buttons.
            /// </summary>
            WTS_MB_RETRYCANCEL
        }

        #region Structures

        /// <summary>
        /// WTS_CLIENT_ADDRESS: AddressFamily: Address family (AF_INET = 2), Address: Address portion of a AF_INET Windows Sockets address structure.
        /// </summary>
        public struct WTS_CLIENT_ADDRESS
        {
            /// <summary>
            /// AddressFamilty: One of the AF_FAMILY
            /// </summary>
            public uint AddressFamily;

            /// <summary>
            /// Address: Defined as a 20-byte array
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] Address;
        }

        /// <summary>
        /// WTS_CLIENT_INFO
        /// </summary>
        public struct WTS_CLIENT_INFO
        {
            /// <summary>
            /// Client Name
            /// </summary>
            private string ClientName;

            /// <summary>
            /// Client Domain Name
            /// </summary>
            private string Domain;

            /// <summary>
            /// Client User Name
            /// </summary>
            private string UserName;

            /// <summary>
            /// WorkDirectory
            /// </summary>
            private string WorkDirectory;

            /// <summary>
            /// Program to start in client when clicking on icon
            /// </summary>
            private string InitialProgram;

            /// <summary>
            /// EncryptionLevel
            /// </summary>
            private byte EncryptionLevel;

            private ulong ClientAddressFamily;
            private ushort ClientAddress;

            /// <summary>
            /// HRES
            /// </summary>
            private ushort HRes;

            /// <summary>
            /// VRES
            /// </summary>
            private ushort VRes;

            /// <summary>
            /// ColorDepth: 8 or 16 bit color depth
            /// </summary>
            private ushort ColorDepth;

            /// <summary>
            /// Client Side Directory used by this session
            /// </summary>
            private string ClientDirectory;

            /// <summary>
            /// build number of client software
            /// </summary>
            private ulong ClientBuildNumber;

            /// <summary>
            /// Hardware id of the client
            /// </summary>
            private ulong ClientHardwareId;

            /// <summary>
            /// Product id of the client
            /// </summary>
            private ushort ClientProductId;

            private ushort OutBufCountHost;
            private ushort OutBufCountClient;

            /// <summary>
            /// Length of buffers to be transferred
            /// </summary>
            private ushort OutBufLength;
        }

        /// <summary>
        /// Information about processes running in a terminal server session
        /// </summary>

        public struct WTS_PROCESS_INFO
        {
            /// <summary>
            /// The terminal services session identifier
            /// </summary>
            private int SessionID;

            /// <summary>
            /// A process identifier
            /// </summary>
            private int ProcessID;

            /// <summary>
            /// The name of the process
            /// </summary>
            private string ProcessName;

            /// <summary>
            /// A pointer to the SID of the user of the process. Use the WTSFreeMemory function to free this member.
            /// </summary>
            private int UserSid;
        }

        #endregion Structures

        #region os imports

        /// <summary>
        /// WTS_CURRENT_SESSION: Retrieves the current session
        /// </summary>
        public const int WTS_CURRENT_SESSION = -1;

        /// <summary>
        /// WTS_CURRENT_SERVER_HANDLE: Retrieves terminal servers on current network
        /// </summary>
        public const int WTS_CURRENT_SERVER_HANDLE = 0;

        /// <summary>
        /// WSA_IO_INCOMPLETE
        /// </summary>
        public const int WSA_IO_INCOMPLETE = 996;

        /// <summary>
        /// Win32 API Library
        /// </summary>
        /// <param name="lpFileName">File name to load</param>
        /// <returns>Assembly handle</returns>
        [DllImport("Kernel32.dll", EntryPoint = "LoadLibrary", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// GetSystemMetricItems: Retrieves specified system metric or system configuration flag  
        /// This function can be used to determine if a terminal server session is of the remote type or the console type.
        /// </summary>
        /// <param name="index">SM_REMOTESESSION determines if the caller is running in the console session or a remote desktop session.</param>
        /// <returns>Nonzero if the calling process is associated with a Terminal Services client session.</returns>
        [DllImport("user32.dll", EntryPoint = "GetSystemMetrics", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool GetSystemMetrics(int index);

        /// <summary>
        /// WTS Open Server
        /// </summary>
        /// <param name="pServerName">Server Name to open</param>
        /// <returns>Server handle</returns>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSOpenServer", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr WTSOpenServer(string pServerName);

        /// <summary>
        /// WTS Close Server
        /// </summary>
        /// <param name="hServer">Server handle</param>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSCloseServer")]
        private static extern void WTSCloseServer(IntPtr hServer);

        /// <summary>
        /// WTSConnectSession: Connects one Terminal Services session to another
        /// Connecting one Terminal Services session to another Terminal Services session effectively performs the user's logon again. To provide appropriate security, the user is required to enter the password of the old session (the session to which they are connecting).
        /// A remote-connected session cannot connect to another session.
        /// </summary>
        /// <param name="LogonId">Session identifier for the source session</param>
        /// <param name="TargetLogonId">Session identifier for the destination session. This can be the same value as LogonId.</param>
        /// <param name="pPassword">Password for the Windows account under which the session was created</param>
        /// <param name="bWait">Indicates whether the operation is synchronous</param>
        /// <returns>Returns TRUE if the function succeeds or FALSE otherwise</returns>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSConnectSession", SetLastError = true)]
        private static extern bool WTSConnectSession(uint LogonId, uint TargetLogonId, string pPassword, bool bWait);

        /// <summary>
        /// WTSLogoffSession: Logs off a specified Terminal Services session
        /// </summary>
        /// <param name="hServer">Server handle returned by a call to WTSOpenServer function.</param>
        /// <param name="SessionId">User's Terminal Services session identifier.</param>
        /// <param name="bWait">Indicates whether the operation is synchronous</param>
        /// <returns>Returns TRUE if the function succeeds or FALSE otherwise</returns>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSLogoffSession", SetLastError = true)]
        private static extern bool WTSLogoffSession(IntPtr hServer, int SessionId, bool bWait);

        /// <summary>
        /// WTSDisconnectSession: Disconnects the specified Terminal Services session.
        /// </summary>
        /// <param name="hServer">Server handle returned by a call to WTSOpenServer function.</param>
        /// <param name="sessionId">User's Terminal Services session identifier.</param>
        /// <param name="bWait">Indicates whether to perform the operation synchronously</param>
        /// <returns>Returns TRUE if the function succeeds or FALSE otherwise</returns>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSDisconnectSession", SetLastError = true)]
        private static extern bool WTSDisconnectSession(IntPtr hServer, int sessionId, bool bWait);

        /// <summary>
        /// WTSQuerySessionInformation: Retrieves session information for the specified session on the specified Terminal Services server.
        /// </summary>
        /// <param name="hServer">Server handle returned by a call to WTSOpenServer function.</param>
        /// <param name="sessionId">The Remote Desktop Services session identifier</param>
        /// <param name="wtsInfoClass">One of the values of WTS_INFO_CLASS enumerated type that indicates the type of session information to retrieve</param>
        /// <param name="ppBuffer">Pointer to a variable that receives a pointer to the requested information</param>
        /// <param name="pBytesReturned">Pointer to a variable that receives the number of bytes returned</param>
        /// <returns>Returns TRUE if the function succeeds or FALSE otherwise</returns>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSQuerySessionInformation", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool WTSQuerySessionInformation(IntPtr hServer, int sessionId, WTS_INFO_CLASS wtsInfoClass, out IntPtr ppBuffer, out uint pBytesReturned);

        /// <summary>
        /// WTSSendMessage: Displays a message box on a specified Terminal Services client desktop.
        /// </summary>
        /// <param name="hServer">Server handle returned by a call to WTSOpenServer function.</param>
        /// <param name="SessionId">Session identifier for the target message.</param>
        /// <param name="pTitle">Pointer to the title of the displayed message box. If this parameter is NULL, the server uses the name of the calling executable followed by - Message. If the string is not NULL-terminated, the errorID Resource contains the title</param>
        /// <param name="TitleLength">Specifies the length, in bytes, of the title. If this parameter is zero and title is not NULL, the function computes the length by calling the lstrlen function.</param>
        /// <param name="pMessage">Pointer to the message to display in the message box.</param>
        /// <param name="MessageLength">Specifies the length, in bytes, of the message string.</param>
        /// <param name="Style">Set of bit flags that determine the content of the message box. This parameter can be a combination of the values that can be passed to the MessageBox function.</param>
        /// <param name="Timeout">Amount of time, in seconds, before the function return if the client user has not responded to the message box.</param>
        /// <param name="pResponse">WTS_ID value specifying the push-button response to the message box if Style is MB_Yes_NO or MB_Yes_NO_CANCEL. This parameter will be 0 if the timeout elapses.</param>
        /// <param name="bWait">Specifies whether calling thread waits for the response.</param>
        /// <returns>Returns TRUE if the function succeeds or FALSE otherwise</returns>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSSendMessage", SetLastError = true)]
        private static extern bool WTSSendMessage(
            IntPtr hServer,
            [MarshalAs(UnmanagedType.I4)] int SessionId,
            string pTitle,
            [MarshalAs(UnmanagedType.U4)] int TitleLength,
            string pMessage,
            [MarshalAs(UnmanagedType.U4)] int MessageLength,
            [MarshalAs(UnmanagedType.U4)] int Style,
            [MarshalAs(UnmanagedType.U4)] int Timeout,
            [MarshalAs(UnmanagedType.U4)] out int pResponse,
            bool bWait);

        /// <summary>
        /// WTSGetActiveConsoleSessionId: Retrieves the Terminal Services session currently attached to the physical console
        /// </summary>
        /// <returns>The session identifier of the console session</returns>
        [DllImport("Kernel32.dll", EntryPoint = "WTSGetActiveConsoleSessionId")]
        public static extern int WTSGetActiveConsoleSessionId();

        /// <summary>
        /// WTSFreeMemory: Frees memory allocated by a Remote Desktop Services function.
        /// </summary>
        /// <param name="memory">Pointer to the memory to free</param>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSFreeMemory", ExactSpelling = true)]
        private static extern void WTSFreeMemory(IntPtr memory);

        /// <summary>
        /// WTSVirtualChannelOpen: Opens a virtual channel
        /// </summary>
        /// <param name="server">Server handle returned by a call to WTSOpenServer function</param>
        /// <param name="sessionId">Session identifier returned by a call to WTSEnumerateSessions or WTS_CURRENT_SESSION</param>
        /// <param name="virtualName">Virtual channel name</param>
        /// <returns>A virtual channel handle. If the function fails, it returns NULL.</returns>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSVirtualChannelOpen")]
        public static extern IntPtr WTSVirtualChannelOpen(IntPtr server, int sessionId, [MarshalAs(UnmanagedType.LPStr)] string virtualName);

        /// <summary>
        /// WTSVirtualChannelWrite: Writes data across a virtual channel
        /// </summary>
        /// <param name="channelHandle">Virtual channel handle returned by a previous call to WTSVirtualChannelOpen</param>
        /// <param name="data">Pointer to the buffer</param>
        /// <param name="length">Buffer length</param>
        /// <param name="bytesWritten">Number of bytes that were written, or -1 if the function does not succeed</param>
        /// <returns>True if succeed</returns>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSVirtualChannelWrite", SetLastError = true)]
        public static extern bool WTSVirtualChannelWrite(IntPtr channelHandle, byte[] data, int length, ref int bytesWritten);

        /// <summary>
        /// WTSVirtualChannelRead: Reads data across a virtual channel
        /// </summary>
        /// <param name="channelHandle">The virtual channel handle that the caller obtained from a previous call to WTSVirtualChannelOpen when opening the channel</param>
        /// <param name="TimeOut">The number of milliseconds to wait for the read operation to complete</param>
        /// <param name="data">Pointer to a buffer of at least the number of bytes specified in the BufferSize parameter</param>
        /// <param name="length">The number of bytes to read</param>
        /// <param name="bytesReaded">The number of bytes that were actually read</param>
        /// <returns>True if succeed</returns>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSVirtualChannelRead", SetLastError = true)]
        public static extern bool WTSVirtualChannelRead(IntPtr channelHandle, int TimeOut, byte[] data, int length, ref int bytesReaded);

        /// <summary>
        /// WTSVirtualChannelClose: Closes an open virtual channel handle
        /// </summary>
        /// <param name="channelHandle">Virtual channel handle returned by a previous call to WTSVirtualChannelOpen</param>
        /// <returns>True if succeed</returns>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSVirtualChannelClose")]

        public static extern bool WTSVirtualChannelClose(IntPtr channelHandle);

        #endregion os imports

        /// <summary>
        /// Class logger
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Handle to win server
        /// </summary>
        private IntPtr m_serverHandle = IntPtr.Zero;

        /// <summary>
        /// Determines if this server is running as a remote terminal server
        /// </summary>
        private bool m_isARemoteSession;

        /// <summary>
        /// Determines if this server is running as a terminal service server
        /// </summary>
        private bool m_isATerminalServer;

        /// <summary>
        /// Session ID
        /// </summary>
        private int m_sessionId;

        /// <summary>
        /// active physical console session id
        /// </summary>
        private int m_activeConsoleSessionId;

        /// <summary>
        /// userName
        /// </summary>
        private string m_username;

        /// <summary>
        /// application name
        /// </summary>
        private string m_applicationName;

        /// <summary>
        /// client IP address
        /// </summary>
        private IPAddress m_clientIP;

        /// <summary>
        /// Client host name
        /// </summary>
        private string m_clientName;

        /// <summary>
        /// Client protocol type
        /// </summary>
        private Int16 m_clientProtocol;

        /// <summary>
        /// Client Info structure
        /// </summary>
        private WTS_CLIENT_INFO m_clientInfo;

        /// <summary>
        /// Win32 constant to check if the machine is a remote terminal
        /// </summary>
        private int SM_REMOTESESSION = 0x1000;

        /// <summary>
        /// Main ctor
        /// </summary>
        public WTSServices()
        {
            logger.Debug("WTSServices ctor");

            IntPtr libraryHandle = IntPtr.Zero;

            try
            {
                libraryHandle = LoadLibrary("Wtsapi32.dll");
                if (libraryHandle.ToInt64() == 0)
                {
                    logger.ErrorFormat("ctor: Wtsapi32.dll load failed {0}", Marshal.GetLastWin32Error());
                    throw new FileNotFoundException(" failed to load ", "Wtsapi32.dll");
                }
            }
            catch (BadImageFormatException ex)
            {
                logger.ErrorFormat("ctor: Wtsapi32.dll BadImageFormatException {0}", Marshal.GetLastWin32Error());
                throw ex;
            }

            this.IsATerminalServer = true;

            logger.DebugFormat("ctor: server({0})", this.IsATerminalServer.ToString());

            this.IsARemoteSession = GetSystemMetrics(this.SM_REMOTESESSION);

            if (!this.IsARemoteSession)
            {
                // Not a remote terminal, so no need to continue..
                logger.WarnFormat("ctor - session({0})", this.IsARemoteSession.ToString());
                return;
            }

            logger.DebugFormat("ctor: session({0})", this.IsARemoteSession.ToString());

            this.m_activeConsoleSessionId = WTSGetActiveConsoleSessionId();

            this.ClientIP();
            this.GetSessionId();
        }

        #region wrapper(s)

        /// <summary>
        /// WTSOpenServer: Opens a handle to the specified Terminal Services server.
        /// </summary>
        /// <param name="servername">The name of the Terminal Services server whose handle is to be opened</param>
        /// <returns>Returns true if the handle is valid</returns>
        public bool WTSOpenServerHelper(string servername)
        {
            logger.Debug("WTSOpenServerHelper");

            this.m_serverHandle = WTSOpenServer(servername);
            if (this.m_serverHandle == IntPtr.Zero)
            {
                logger.ErrorFormat("WTSOpenServerHelper: lasterror = {0}", Marshal.GetLastWin32Error());
                return false;
            }

            return true;
        }

        /// <summary>
        /// WTSCloseServer: Closes an open handle to a Terminal Services session.
        /// </summary>
        public void WTSCloseServerHelper()
        {
            logger.Debug("WTSCloseServerHelper");

            WTSCloseServer(this.m_serverHandle);
        }

        /// <summary>
        /// WTSConnectSession: Connects your session to a different session
        /// </summary>
        /// <param name="logonId">Session identifier for the destination session</param>
        /// <param name="targetLogonId">Session identifier for the source session</param>
        /// <param name="password">The password of the user for the session.</param>
        /// <param name="bWait">Determines if the function is called synchronously(true) or asynchronously(false)</param>
        /// <returns>Returns true if the call was successful</returns>
        public bool WTSConnectSessionHelper(uint logonId, uint targetLogonId, string password, bool bWait)
        {
            logger.Debug("WTSConnectSessionHelper");

            if (WTSConnectSession(logonId, targetLogonId, password, bWait))
            {
                return true;
            }

            logger.ErrorFormat("WTSConnectSessionHelper: lasterror = {0}", Marshal.GetLastWin32Error());
            return false;
        }

        /// <summary>
        /// WTSLogoffSession: Logs off a specified Terminal Services session
        /// </summary>
        /// <returns>Returns true if the user was logged out of the session</returns>
        public bool WTSLogoffSessionhelper()
        {
            logger.Debug("WTSLogoffSessionhelper");

            bool retCode = false;

            try
            {
                retCode = WTSLogoffSession(IntPtr.Zero, WTS_CURRENT_SESSION, true);
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("WTSLogoffSessionhelper: last error = {0} {1}", Marshal.GetLastWin32Error(), ex.Message);
            }
            finally
            {
                try
                {
                    retCode = retCode || WTSLogoffSession(IntPtr.Zero, WTS_CURRENT_SESSION, true);
                }
                catch (Exception ex)
                {
                    logger.ErrorFormat("WTSLogoffSessionhelper: last error = {0} {1}", Marshal.GetLastWin32Error(), ex.Message);
                }                
            }

            return retCode;
        }

        /// <summary>
        /// WTSQuerySessionInformation: WTSUserName: Gets the User's Name
        /// </summary>
        private void UserName()
        {
            IntPtr ptrBuff = IntPtr.Zero;
            uint len = 0;

            // Get user name of the current user..
            if (WTSQuerySessionInformation(this.m_serverHandle, WTSServices.WTS_CURRENT_SESSION, WTS_INFO_CLASS.WTSUserName,
                out ptrBuff, out len))
            {
                this.m_username = Marshal.PtrToStringUni(ptrBuff);
                logger.InfoFormat("UserName: ({0})", this.m_username);
            }
            else
            {
                int lastError = Marshal.GetLastWin32Error();
                logger.ErrorFormat("UserName: error({0})", lastError.ToString());
            }

            WTSFreeMemory(ptrBuff);
            ptrBuff = IntPtr.Zero;
        }

        /// <summary>
        /// WTSSendMessage: Send a message to the current user's desktop
        /// </summary>
        /// <param name="msg">The message text to display</param>
        /// <returns> True is the call succeeded</returns>
        public bool WTSSendMessageHelper(string msg)
        {
            string title = "RemoteAccessLauncher";
            int titleLen = title.Length;
            int msgLen = msg.Length;
            int pResponse = 0;

            return WTSSendMessage(this.m_serverHandle, WTS_CURRENT_SESSION, title, titleLen, msg, msgLen, (int)WTS_MB.WTS_MB_OK, 0, out pResponse, true);
        }

        /// <summary>
        /// WTSQuerySessionInformation: WTSApplicationName: Gets the name of the current application
        /// </summary>
        private void ApplicationName()
        {
            IntPtr ptrBuff = IntPtr.Zero;
            uint len = 0;

            if (WTSQuerySessionInformation(this.m_serverHandle, WTSServices.WTS_CURRENT_SESSION, WTS_INFO_CLASS.WTSApplicationName,
                out ptrBuff, out len))
            {
                this.m_applicationName = Marshal.PtrToStringUni(ptrBuff);
                logger.InfoFormat("ApplicationName: {0}", this.m_applicationName);
            }
            else
            {
                int lastError = Marshal.GetLastWin32Error();
                logger.ErrorFormat("ApplicationName: {0}", lastError.ToString());
            }

            WTSFreeMemory(ptrBuff);
            ptrBuff = IntPtr.Zero;
        }

        /// <summary>
        /// WTSQuerySessionInformation: Gets the IP address of the terminal client
        /// </summary>
        private void ClientIP()
        {
            IntPtr pClientAddress = IntPtr.Zero;
            uint pBytesReturned;
            if (WTSQuerySessionInformation(this.m_serverHandle, WTSServices.WTS_CURRENT_SESSION, WTS_INFO_CLASS.WTSClientAddress,
                    out pClientAddress, out pBytesReturned))
            {
                WTS_CLIENT_ADDRESS pWinStationClientAddress = (WTS_CLIENT_ADDRESS)Marshal.PtrToStructure(pClientAddress, typeof(WTS_CLIENT_ADDRESS));
                if (pWinStationClientAddress.AddressFamily == (uint)AF_FAMILY.AF_INET)
                {
                    byte[] ip = new byte[4];
                    Buffer.BlockCopy(pWinStationClientAddress.Address, 2, ip, 0, 4);
                    this.m_clientIP = new IPAddress(ip);
                    logger.InfoFormat("ClientIP: {0}", this.m_clientIP);
                }
            }
            else
            {
                int lastError = Marshal.GetLastWin32Error();
                logger.ErrorFormat("ClientIP: {0}", lastError.ToString());
            }

            WTSFreeMemory(pClientAddress);
            pClientAddress = IntPtr.Zero;
        }

        /// <summary>
        /// WTSQuerySessionInformation: WTSClientProtocolType:  Protocol type
        /// </summary>
        private void ClientProtocol()
        {
            IntPtr buffer = IntPtr.Zero;
            uint bytesReturned = 0;

            if (WTSQuerySessionInformation(this.m_serverHandle, WTSServices.WTS_CURRENT_SESSION, WTS_INFO_CLASS.WTSClientProtocolType, out buffer, out bytesReturned))
            {
                this.m_clientProtocol = Marshal.ReadInt16(buffer);
            }
            else
            {
                int lastError = Marshal.GetLastWin32Error();
            }

            WTSFreeMemory(buffer);
            buffer = IntPtr.Zero;
        }

        /// <summary>
        /// WTSQuerySessionInformation: WTSClientName: Name of client computer
        /// </summary>
        private void ClientName()
        {
            IntPtr buffer = IntPtr.Zero;
            uint bytesReturned = 0;

            if (WTSQuerySessionInformation(this.m_serverHandle, WTSServices.WTS_CURRENT_SESSION, WTS_INFO_CLASS.WTSClientName, out buffer, out bytesReturned))
            {
                this.m_clientName = Marshal.PtrToStringUni(buffer);
            }
            else
            {
                int lastError = Marshal.GetLastWin32Error();
            }

            WTSFreeMemory(buffer);
            buffer = IntPtr.Zero;
        }

        /// <summary>
        /// WTSQuerySessionInformation: WTSClientInfo: Holds the "correlation identifier" that is valid for this session
        /// </summary>
        private void ClientInfo()
        {
            IntPtr buffer = IntPtr.Zero;
            uint bytesReturned = 0;

            if (WTSQuerySessionInformation(this.m_serverHandle, WTSServices.WTS_CURRENT_SESSION, WTS_INFO_CLASS.WTSClientInfo, out buffer, out bytesReturned))
            {
                this.m_clientInfo = (WTS_CLIENT_INFO)Marshal.PtrToStructure(buffer, typeof(WTS_CLIENT_INFO));
            }
            else
            {
                int lastError = Marshal.GetLastWin32Error();
            }
        }

        /// <summary>
        /// WTSQuerySessionInformation: WTSSessionId: Check if this is a remote terminal session with a session Id of 
        /// zero or nonzero
        /// </summary>
        private void GetSessionId()
        {
            IntPtr ptrBuff = IntPtr.Zero;
            uint pBytesReturned;

            if (WTSQuerySessionInformation(this.m_serverHandle, WTSServices.WTS_CURRENT_SESSION, WTS_INFO_CLASS.WTSSessionId,
                out ptrBuff, out pBytesReturned))
            {
                this.SessionId = Marshal.ReadInt32(ptrBuff);
                logger.DebugFormat("GetSessionId: session({0})", this.SessionId);
            }
            else
            {
                int lastError = Marshal.GetLastWin32Error();
                logger.ErrorFormat("SessionId: error({0}", lastError.ToString());
            }

            WTSFreeMemory(ptrBuff);
            ptrBuff = IntPtr.Zero;
        }

        #endregion wrapper(s)

        /// <summary>
        /// Gets a value indicating whether this server is
        /// running as a remote terminal session
        /// </summary>
        public bool IsARemoteSession
        {
            get { return this.m_isARemoteSession; }
            private set { this.m_isARemoteSession = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this server 
        /// is running as a terminal service server 
        /// </summary>
        public bool IsATerminalServer
        {
            get { return this.m_isATerminalServer; }
            private set { this.m_isATerminalServer = value; }
        }

        /// <summary>
        /// Gets a value indicating the terminal session id
        /// of the current user
        /// </summary>
        public int SessionId 
        {
            get { return this.m_sessionId; }
            private set { this.m_sessionId = value; }
        }
    }
}
