using System.Security.Cryptography;

namespace LANRITOR.RemoteAccess.Common
{
    /// <summary>
    /// Enumeration values which control local machine activities.
    /// </summary>
    public enum ClientAppAdministration
    {
        DoNothing,
        Stop
    }

    /// <summary>
    /// Enumeration values which control local machine activities.
    /// </summary>
    public enum ServerAppAdministration
    {
        DoNothing,
        Stop
    }

    /// <summary>
    /// Enumeration values which control local machine activities.
    /// </summary>
    public enum ClickOnceAdministration
    {
        DoNothing,
        Exit
    }

    /// <summary>
    /// Enumeration values which control local machine activities.
    /// </summary>
    public enum SocketAdministration
    {
        DoNothing,
        Close,
        ForceReconnect
    }

    /// <summary>
    /// Connection status enumeration
    /// </summary>
    public enum ConnectionStatus
    {
        Requested,
        Connected,
        Disconnected,
        TimedOut,
        Error
    }

    /// <summary>
    /// Remote control services enumeration.
    /// </summary>
    public enum RemoteService
    {
        DefaultServiceForDevice,
        Other,
        RDP,
        ManagementUtilities,
        WebConsole,
        UltraVNC,
        VNC,
        Telnet,
        PuTTY,
        IntelAMT,
        IntelKVM,
        Msra,
        ManagementTools,
        AmtPowerOn,
        AmtPowerOff,
        AmtReset,
        Wipe,
        Lock,
        ResetPassword,
        RemovePassword,
        GetAssets,
        GetGpsLocation,
        DeployProfile,
        RemoveProfile,
        TeamViewer,
        LogMeInPro,
        ScreenConnect,
        PremiumRC,
        None = 100,
    };

    /// <summary>
    /// Remote tools
    /// </summary>
    public enum RemoteTool
    {
        FileManager,
        WindowsServices,
        UserGroup,
        ReBoot,
        ProcessExplorer,
        RemoteCommand,
        StartupManager,
        ScreenShot,
        EventViewer,
        RegistryEditor,
        Error,
    };

    public enum ConsentResult
    {
        Denied,
        Allowed,
        TimedOut,
        NotSupported,
        Error,
        NoActiveUsers
    }

    public enum PremiumRcInstallStatus
    {
        Unknown,
        Installed,
        Failed,
        Uninstalled,
    }

}
