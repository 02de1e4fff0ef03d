using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Permissions;
using System.Reflection;

namespace LANRITOR.NetworkTools.WNet
{
    public class WNetConnection
    {
        /// <summary>
        /// Flag values for the WNet calls; of these only CONNECT_UPDATE_PROFILE is used here, when
        /// cancelling.
        /// </summary>
        public const Int32 RESOURCETYPE_ANY = 0;
        public const Int32 CONNECT_INTERACTIVE = 0x00000008;
        public const Int32 CONNECT_PROMPT = 0x00000010;
        public const Int32 CONNECT_UPDATE_PROFILE = 0x00000001;

        // This list is not comprehensive.
        public const Int32 ERROR_ACCESS_DENIED = 5;
        public const Int32 ERROR_ALREADY_ASSIGNED = 85;
        public const Int32 ERROR_BAD_USERNAME = 2202;
        public const Int32 ERROR_INVALID_PASSWORD = 86;
        public const Int32 ERROR_BAD_DEV_TYPE = 66;
        public const Int32 ERROR_BAD_NET_NAME = 67;
        public const Int32 ERROR_BAD_PROFILE = 1206;
        public const Int32 ERROR_BAD_PROVIDER = 1204;
        public const Int32 ERROR_BUSY = 170;
        public const Int32 ERROR_CANCELLED = 1223;
        public const Int32 ERROR_CANNOT_OPEN_PROFILE = 1205;
        public const Int32 ERROR_DEVICE_ALREADY_REMEMBERED = 1202;
        public const Int32 ERROR_EXTENDED_ERROR = 1208;
        public const Int32 ERROR_NO_NET_OR_BAD_PATH = 1203;
        public const Int32 ERROR_NO_NETWORK = 1222;
        public const Int32 ERROR_TRUSTED_DOMAIN_FAILURE = 1788;
        public const Int32 ERROR_TRUSTED_RELATIONSHIP_FAILURE = 1789;
        public const Int32 ERROR_TRUST_FAILURE = 1790;

        public const Int32 ERROR_NO_SUCH_LOGON_SESSION = 1312;
        public const Int32 ERROR_LOGON_FAILURE = 1326;
        /// <summary>
        /// Disconnect uses this code to tell a connection that is already gone from a real failure.
        /// </summary>
        public const Int32 ERROR_NOT_CONNECTED = 2250;

        public const Int32 ERROR_SESSION_CREDENTIAL_CONFLICT = 1219;

        // Private members.
        private string m_userName;
        private string m_password;
        private string m_host;
        private string m_resource;
        private string m_fullPathResource;
        /// <summary>
        /// True only between a successful Connect and a Disconnect that removed the connection;
        /// both methods check it first.
        /// </summary>
        private bool m_isConnected;

        /// <summary>
        /// Every local form of the host is rewritten to this address, and Connect compares against
        /// it to decide whether credentials are passed.
        /// </summary>
        private const string m_localHost = "127.0.0.1";
        private const string m_defaultResource = "ADMIN$";

        /// <summary>
        /// Mirrors the native NETRESOURCE layout field for field, so the order must not change;
        /// strings go as UTF-16 pointers to match the Unicode entry points.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct NETRESOURCE
        {
            public int dwScope;
            public int dwType;      // Resource type
            public int dwDisplayType;
            public int dwUsage;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpLocalName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpRemoteName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpComment;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpProvider;
        }

        #region Properties

        /// <summary>
        /// Static, so one impersonation context is shared by every instance; Disconnect undoes it
        /// whenever it is set.
        /// </summary>
        private static WindowsImpersonationContext impersonatedUser = null;
        /// <summary>
        /// Disconnect closes this handle and resets it to zero.
        /// </summary>
        private IntPtr logonPtr = IntPtr.Zero;
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// Result of the last WNetAddConnection2 attempt: 0 on success, otherwise a Win32 error
        /// code such as the constants above. It stays 0 until Connect runs and is left untouched
        /// when Connect reuses an open connection.
        /// </summary>
        public int ErrorCode { get; set; }

        #endregion Properties

        #region PInvoke Signatures

        /// <summary>
        /// A null password or user name makes the call use the current user's credentials.
        /// </summary>
        [DllImport("mpr.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(ref NETRESOURCE lpNetResource,
            string lpPassword, string lpUsername, int dwFlags);

        /// <summary>
        /// Takes the same UNC path given to the add call; dwFlags and fForce decide whether a
        /// remembered connection is also removed and whether open files block the cancel.
        /// </summary>
        [DllImport("mpr.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern int WNetCancelConnection2(string lpNetResource,
           int dwFlags, int fForce);

        [DllImport("advapi32.DLL", SetLastError = true)]
        public static extern bool LogonUser(string lpszUsername,
                  string lpszDomain,
                  string lpszPassword,
                  int dwLogonType,
                  int dwLogonProvider,
                  out IntPtr phToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int ImpersonateLoggedOnUser(IntPtr hToken);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto,SetLastError=true)]
        public extern static bool CloseHandle(IntPtr handle);

        #endregion PInvoke Signatures

        #region De/Constructors

        /// <summary>
        /// Hidden so every instance gets its target path from one of the public constructors.
        /// </summary>
        private WNetConnection()
        {
        }

        public WNetConnection(string userName, string password, string host, string resource)
        {
            m_userName = userName;
            m_password = password;
            m_host = host;
            m_resource = resource;

            // Must run before the path is built, so the local forms are already folded into
            // 127.0.0.1.
            CheckHost();

            if (string.IsNullOrEmpty(m_host))
            {
                m_host = m_localHost;
            }

            if (string.IsNullOrEmpty(m_resource))
            {
                m_resource = m_defaultResource;
            }

            m_fullPathResource = "\\\\" + m_host + "\\" + m_resource;

            m_fullPathResource = FixUNCPath(m_fullPathResource);
        }

        public WNetConnection(string userName, string password, string UNCTarget)
        {
            m_userName = userName;
            m_password = password;

            if (UNCTarget.Contains(m_localHost))
            {
                m_host = m_localHost;
            }

            // Colons are still replaced, so \\server\D: becomes \\server\D$.
            m_fullPathResource = FixUNCPath(UNCTarget);
        }
        
        #endregion De/Constructors

        #region Functions

        public void Connect()
        {
            {
                if (!m_isConnected)
                {
                    // With no local name the connection gets no drive letter; dwScope,
                    // dwDisplayType and dwUsage stay zero.
                    NETRESOURCE nr = new NETRESOURCE();
                    nr.dwType = RESOURCETYPE_ANY;
                    nr.lpLocalName = null;
                    nr.lpRemoteName = m_fullPathResource;
                    nr.lpProvider = null;

                    int retVal;

                    // Local targets connect with null user and password, so the current user's
                    // credentials apply; any other host gets the stored account.
                    if (string.Compare(m_host, m_localHost) == 0)
                    {
                        // Flags 0: the connection is not remembered in the user profile and no
                        // prompt is shown.
                        retVal = WNetAddConnection2(ref nr, null, null, 0);
                    }
                    else
                    {
                        retVal = WNetAddConnection2(ref nr, m_password, m_userName, 0);
                    }

                    if (retVal == 0)
                    {
                        m_isConnected = true;
                        if (Logger.IsDebugEnabled)
                        {
                            Logger.DebugFormat("Connect: Successfully connect to remote network resource: {0}", m_fullPathResource);
                        }
                    }
                    else 
                    {
                        if (Logger.IsDebugEnabled)
                        {
                            Logger.DebugFormat("Connect: Failed to connect to remote network resource: {0}. ErrorCode: {1}.", m_fullPathResource, retVal);
                        }
                    }

                    // Stored on success and failure alike, so callers read ErrorCode after Connect
                    // instead of catching an exception.
                    ErrorCode = retVal;
                }
                else
                {
                    if (Logger.IsDebugEnabled)
                    {
                        // Already connected: the existing connection is kept and ErrorCode keeps
                        // its earlier value.
                        Logger.DebugFormat("Connect: Reuse the current connection to resource: {0}",m_fullPathResource);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Cancels the connection only if Connect succeeded. The flag value 1 also removes any
        /// remembered connection, and the last argument forces the close even when files are open.
        /// m_isConnected is reset once the connection is gone, so a later Connect reconnects.
        /// </summary>
        public void Disconnect()
        {
            if (m_isConnected)
            {
                int retVal = WNetCancelConnection2(m_fullPathResource, CONNECT_UPDATE_PROFILE, 1);
                // Only success or ERROR_NOT_CONNECTED clear the flag; any other failure keeps it
                // set, so a later Disconnect tries again.
                m_isConnected = retVal != 0 && retVal != ERROR_NOT_CONNECTED;
                if (retVal == 0)
                {
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.DebugFormat("Disconnect: Successfully disconnect the connection to resource : {0}", m_fullPathResource);
                    }
                }
                else if (retVal == ERROR_NOT_CONNECTED)
                {
                    // The connection was already gone, which counts as done and is logged only at
                    // debug level.
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.DebugFormat("Disconnect: Failed to disconnect the connection to resource:{0}. Error Code = {1}: {2}", m_fullPathResource, retVal, ParseErrorCode(retVal));
                    }
                }
                else
                {
                    if (Logger.IsErrorEnabled)
                    {
                        Logger.ErrorFormat("Disconnect: Failed to disconnect the connection to resource:{0}. Error Code = {1}: {2}", m_fullPathResource, retVal, ParseErrorCode(retVal));
                    }
                }
            }

            // Runs whether or not a connection was open, reverting any impersonation held in the
            // shared static context.
            if (impersonatedUser != null)
            {
                impersonatedUser.Undo();
            }

            if (logonPtr != IntPtr.Zero)
            {
                CloseHandle(logonPtr);  
                // Zeroed after closing so a repeated Disconnect does not close the same handle
                // twice.
                logonPtr = IntPtr.Zero; 
            }
        }

        /// <summary>
        /// Turns each drive colon into the administrative-share dollar sign; null or empty paths
        /// come back unchanged. Example: \\host\C:\Temp becomes \\host\C$\Temp.
        /// </summary>
        private static string FixUNCPath(string path)
        {
            string retPath = path;
            if (!String.IsNullOrEmpty(retPath))
            {
                retPath = retPath.Replace(':', '$');
            }

            return retPath;
        }

        /// <summary>
        /// Maps a WNet result code to its constant name for Disconnect's log messages. Codes
        /// without a case, including ERROR_BAD_USERNAME and ERROR_SESSION_CREDENTIAL_CONFLICT, give
        /// "Unknown error.".
        /// </summary>
        private static string ParseErrorCode(int errCode)
        {
            string errMun = "Unknown error.";
            switch (errCode)
            {
                case ERROR_ACCESS_DENIED:
                    errMun = "ERROR_ACCESS_DENIED";
                    break;
                case ERROR_ALREADY_ASSIGNED:
                    errMun = "ERROR_ALREADY_ASSIGNED";
                    break;
                case ERROR_BAD_DEV_TYPE:
                    errMun = "ERROR_BAD_DEV_TYPE";
                    break;
                case ERROR_BAD_NET_NAME:
                    errMun = "ERROR_BAD_NET_NAME";
                    break;
                case ERROR_BAD_PROFILE:
                    errMun = "ERROR_BAD_PROFILE";
                    break;
                case ERROR_BAD_PROVIDER:
                    errMun = "ERROR_BAD_PROVIDER";
                    break;
                case ERROR_BUSY:
                    errMun = "ERROR_BUSY";
                    break;
                case ERROR_CANCELLED:
                    errMun = "ERROR_CANCELLED";
                    break;
                case ERROR_CANNOT_OPEN_PROFILE:
                    errMun = "ERROR_CANNOT_OPEN_PROFILE";
                    break;
                case ERROR_DEVICE_ALREADY_REMEMBERED:
                    errMun = "ERROR_DEVICE_ALREADY_REMEMBERED";
                    break;
                case ERROR_EXTENDED_ERROR:
                    errMun = "ERROR_EXTENDED_ERROR";
                    break;
                case ERROR_INVALID_PASSWORD:
                    errMun = "ERROR_INVALID_PASSWORD";
                    break;
                case ERROR_NO_NET_OR_BAD_PATH:
                    errMun = "ERROR_NO_NET_OR_BAD_PATH";
                    break;
                case ERROR_NO_NETWORK:
                    errMun = "ERROR_NO_NETWORK";
                    break;
                case ERROR_TRUSTED_DOMAIN_FAILURE:
                    errMun = "ERROR_TRUSTED_DOMAIN_FAILURE";
                    break;
                case ERROR_TRUSTED_RELATIONSHIP_FAILURE:
                    errMun = "ERROR_TRUSTED_RELATIONSHIP_FAILURE";
                    break;
                case ERROR_TRUST_FAILURE:
                    errMun = "ERROR_TRUST_FAILURE";
                    break;
                case ERROR_NO_SUCH_LOGON_SESSION:
                    errMun = "ERROR_NO_SUCH_LOGON_SESSION";
                    break;
                case ERROR_LOGON_FAILURE:
                    errMun = "ERROR_LOGON_FAILURE";
                    break;
                case ERROR_NOT_CONNECTED:
                    errMun = "ERROR_NOT_CONNECTED";
                    break;
            }   
            return errMun;
        }

        private void CheckHost()
        {
            if (m_host == null)
            {
                m_host = m_localHost;
            }
            else
            {
                m_host = m_host.Trim();

                if (string.IsNullOrEmpty(m_host))
                {
                    m_host = m_localHost;
                }
                else
                {
                    if (
                        (string.Compare(m_localHost, m_host, true) == 0)
                        || (string.Compare("0.0.0.0", m_host, true) == 0)
                        || (string.Compare("localhost", m_host, true) == 0)
                        || (IsLocalHost(m_host))
                        )
                    {
                        m_host = m_localHost;
                    }

                }
            }
        }

        #endregion Functions

        #region Accessors

        public string UserName
        {
            get
            {
                return m_userName;
            }
        }

        public string host
        {
            get
            {
                return m_host;
            }
        }

        /// <summary>
        /// Null when the object was built from a full UNC path.
        /// </summary>
        public string Resource
        {
            get
            {
                return m_resource;
            }
        }

        public bool IsConnected
        {
            get
            {
                return m_isConnected;
            }
        }

        /// <summary>
        /// Decides whether a name or address refers to this machine. The literal checks come first,
        /// and only then is the local host entry resolved through DNS. A lookup failure or any
        /// other exception gives false.
        /// </summary>
        public static bool IsLocalHost(string host)
        {
            bool ret = false;
            try
            {
                if (string.Compare(host, m_localHost, true) == 0 || string.Compare(host, "localhost",true) == 0)
                {
                    ret = true;
                }
                else {
                    // Null becomes empty so Trim cannot throw.
                    if (string.IsNullOrEmpty(host))
                    {
                        host = string.Empty;
                    }
                    host = host.Trim();
                    // Resolves this machine's own name, which supplies the DNS host name and the
                    // address list compared below.
                    System.Net.IPHostEntry ipEntries = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                    System.Net.IPAddress[] addr = ipEntries.AddressList;
                    string hostname = ipEntries.HostName.ToString();
                    if (String.Compare(hostname, host, true) == 0)
                    {
                        ret = true;
                    }
                    else
                    {
                        // Strips the domain suffix for a short-name match: pc01.corp.local becomes
                        // pc01. This comparison and the ones after it are case-sensitive, unlike
                        // the first.
                        if (hostname.IndexOf(".") > 0)
                        {
                            hostname = hostname.Substring(0, hostname.IndexOf("."));
                        }
                        if (ipEntries.HostName.ToString().ToUpper() == host || host == hostname)
                        {
                            ret = true;
                        }
                        else
                        {
                            // Last resort: an exact match against the text form of each local
                            // address.
                            for (int i = 0; i < addr.Length; i++)
                            {
                                if (host == addr.GetValue(i).ToString())
                                {
                                    ret = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                ret = false;
            }

            return ret;
        }
        #endregion Accessors
    }

}
