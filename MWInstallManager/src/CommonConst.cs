/*
 * Holds shared string names used across the installer: registry value names, the settings XML file
 * name, service and process names, and two flag names plus a component display name. All are
 * static fields read through the class name, so no instance is needed.
 */
namespace MWInstallManager;

public class CommonConst
{
    public static string RegKeyDmSilentMode = "DmSilentMode";
    public static string RegKeyDmExitError = "DmExitError";
    public static string RegKeyDmExitCode = "DmExitCode";
    public static string RegKeyDmErrorCode = "DmErrorCode";

    public static string XmlFileNameMWSetting = "MWSetting.xml";

    public static string SerivceNameMWExpertSystem = "MWExpertSystem";
    public static string SerivceNameOMNetworkService = "OMNetworkService";
    public static string SerivceNameMWInstallLauncher = "MWInstallLauncher";

    /// <summary>
    /// The launcher uses the same string as a process name and as a service name.
    /// </summary>
    public static string ProcessNameMWInstallLauncher = "MWInstallLauncher";

    //18.4
    public static string OMNewInstallUI_RebootPending = "OMNewInstallUI_RebootPending";
    public static string SecondTimeToSetRunOnceKey = "SecondTimeToSetRunOnceKey";
    public static string PTBSComponentName = "Managed Workplace Patch Tools Backend Services";

    public CommonConst()
    {
    }
}
