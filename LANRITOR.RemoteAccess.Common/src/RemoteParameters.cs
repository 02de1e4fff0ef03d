/*
 * Holds the settings for one remote-access launch. Each value is paired with a public constant
 * that names its query-string key, and QueryStringHelper.TryParse reads those keys by the same
 * literal names to fill the properties. Several members have no key or are not read by TryParse:
 * ShellWorkingDirectory, LocalCmd, ScUrl, RequiresConsent and ConnectionIndex. They keep their
 * defaults unless other code sets them. The properties do no validation, so any value, including
 * null strings and zero numbers, is stored as given.
 */
using System;

namespace LANRITOR.RemoteAccess.Common
{
    public class RemoteParameters
    {
        //Connection parameters
        public const string SESSION_GUID = "SessionGuid";
        /// <summary>
        /// Parsed by TryParse with new Guid, so a missing or malformed SessionGuid key throws
        /// rather than leaving Guid.Empty.
        /// </summary>
        private Guid m_sessionGuid;

        public const string ALTERNATE_SHELL = "AlternateShell";
        private string m_alternateShell;

        public const string VIRTUALCHANNELNAME = "VCName";
        private string m_vcName;

        /// <summary>
        /// TryParse does not read this key, so the field stays null unless set directly.
        /// </summary>
        public const string SHELL_WORKING_DIRECTORY = "ShellWorkingDirectory";
        private string m_shellWorkingDirectory;

        public const string DOMAIN = "Domain";
        private string m_domain;

        public const string USERNAME = "UserName";
        private string m_userName;

        public const string PASSWORD = "Password";
        /// <summary>
        /// After TryParse this holds either decrypted text or the raw query value, depending on the
        /// DecryptPasswords setting. It stays null when the key is missing or empty.
        /// </summary>
        private string m_password;

        public const string BASE_SCMESSAGING_URL = "BaseSCMessagingUrl";
        private string baseSCMessagingUrl;

        /// <summary>
        /// TryParse does not read this key.
        /// </summary>
        public const string LOCALCMD = "LocalCmd";
        private string m_localCmd;

        public const string WINDOW_TITLE = "WindowTitle";
        private string m_windowTitle;

        public const string REDIRECT_DRIVES = "RedirectDrives";
        private bool m_redirectDrives;

        public const string CONNECT_TO_CONSOLE= "ConnectToConsole";
        private bool m_connectToConsole;

        public const string USE_WCF = "UseWcf";
        private bool m_useWcf;

        //Session Creation
        private bool m_requiresConsent;

        public const string OM_GUID = "OMGuid";
        /// <summary>
        /// Parsed like SessionGuid, so a missing OMGuid key throws during TryParse.
        /// </summary>
        private Guid m_omGuid;

        /// <summary>
        /// This field has no query-string key and stays 0 unless set directly.
        /// </summary>
        private int m_connectionIndex;
        public const string REMOTE_SERVICE = "RemoteService";
        /// <summary>
        /// Filled from the "RemoteService" key by Enum.Parse, even though the property is named
        /// Application.
        /// </summary>
        private RemoteService m_application;

        public const string APPLICATION_PATH = "ApplicationPath";
        private string m_applicationPath;

        public const string APPLICATION_PARAMS = "ApplicationParams";
        private string m_applicationParams;

        /// <summary>
        /// This key has no backing field, and TryParse does not read it.
        /// </summary>
        public const string SERVICE_CENTER_URL = "ScUrl";

        public const string AMTDEVICEIP = "AMTDeviceIP";
        private string m_amtDeviceIP;

        public const string AMTUSERID = "AMTUserID";
        private string m_amtUserID;

        public const string AMTPASSWORD = "AMTPassword";
        /// <summary>
        /// Unlike Password, this value is stored exactly as it appears in the query and is never
        /// decrypted.
        /// </summary>
        private string m_amtPassword;

        public const string PORTREDIRECTED = "PortRedirected";
        private bool m_portRedirected;

        public const string VNCSERVERPORT = "VNCServerPort";
        /// <summary>
        /// Stays 0 when the key is missing, because Convert.ToInt32(null) is 0.
        /// </summary>
        private int m_vncServerPort;

        public const string FULLSCREEN = "FullScreen";
        /// <summary>
        /// Set to true when the FullScreen key is missing, so only an explicit false turns it off.
        /// </summary>
        private bool m_fullScreen;

        public const string SCREENHEIGHT = "ScreenHeight";
        /// <summary>
        /// Filled only when FullScreen is present and false; in every other case it stays 0.
        /// </summary>
        private int m_screenHeight;

        public const string SCREENWIDTH = "ScreenWidth";
        /// <summary>
        /// Follows the same rule as ScreenHeight: filled only when FullScreen is present and false.
        /// </summary>
        private int m_screenWidth;

        public const string COMMUNICATION_PROTOCOL_VERSION = "CommunicationProtocolVersion";
        /// <summary>
        /// This value is required by TryParse; a missing or malformed value throws instead of
        /// leaving null.
        /// </summary>
        private Version m_communicationProtocolVersion;

        public const string TARGET_OS_VERSION = "TargetOSVersion";
        /// <summary>
        /// Stays null when the key is missing, empty or unparsable, because TryParse swallows the
        /// parse error.
        /// </summary>
        private Version m_targetOSVersion;

        public Guid SessionGuid
        {
            get { return m_sessionGuid; }
            set { m_sessionGuid = value; }
        }

        public string AlternateShell
        {
            get { return m_alternateShell; }
            set { m_alternateShell = value; }
        }

        public string VCName
        {
            get { return m_vcName;}
            set{ m_vcName = value; }
        }

        public string ShellWorkingDirectory
        {
            get { return m_shellWorkingDirectory; }
            set { m_shellWorkingDirectory = value; }
        }

        public string Domain
        {
            get { return m_domain; }
            set { m_domain = value; }
        }

        public string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }

        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }

        public string BaseSCMessagingUrl
        {
            get { return baseSCMessagingUrl;}
            set { baseSCMessagingUrl = value; }
        }

        public string LocalCmd
        {
            get { return m_localCmd; }
            set { m_localCmd = value; }
        }

        public string WindowTitle
        {
            get { return m_windowTitle;}
            set { m_windowTitle = value; }
        }

        public bool RedirectDrives
        {
            get { return m_redirectDrives;}
            set { m_redirectDrives = value; }
        }

        public bool ConnectToConsole
        {
            get { return m_connectToConsole; }
            set { m_connectToConsole = value; }
        }

        public bool UseWcf
        {
            get { return m_useWcf; }
            set { m_useWcf = value; }
        }

        public bool RequiresConsent
        {
            get { return m_requiresConsent; }
            set { m_requiresConsent = value; }
        }

        public Guid OMGuid
        {
            get { return m_omGuid; }
            set { m_omGuid = value; }
        }

        public int ConnectionIndex
        {
            get { return m_connectionIndex; }
            set { m_connectionIndex = value; }
        }

        public RemoteService Application
        {
            get { return m_application; }
            set { m_application = value; }
        }

        public string ApplicationPath
        {
            get { return m_applicationPath; }
            set { m_applicationPath = value; }
        }

        public string ApplicationParams
        {
            get { return m_applicationParams; }
            set { m_applicationParams = value; }
        }

        public string AMTDeviceIP
        {
            get => m_amtDeviceIP;
            set => m_amtDeviceIP = value;
        }

        public string AMTUserID
        {
            get => m_amtUserID;
            set => m_amtUserID = value;
        }

        public string AMTPassword
        {
            get => m_amtPassword;
            set => m_amtPassword = value;
        }

        public bool PortRedirected
        {
            get => m_portRedirected;
            set => m_portRedirected = value;
        }

        public int VNCServerPort
        {
            get => m_vncServerPort;
            set => m_vncServerPort = value;
        }

        public bool FullScreen
        {
            get => m_fullScreen;
            set => m_fullScreen = value;
        }

        public int ScreenHeight
        {
            get => m_screenHeight;
            set => m_screenHeight = value;
        }

        public int ScreenWidth
        {
            get => m_screenWidth;
            set => m_screenWidth = value;
        }

        public Version CommunicationProtocolVersion
        {
            get => m_communicationProtocolVersion;
            set => m_communicationProtocolVersion = value;
        }

        public Version TargetOSVersion
        {
            get => m_targetOSVersion;
            set => m_targetOSVersion = value;
        }
    }
}
