/*
 * Shared string names for the installer: registry value names, the settings and template XML file
 * names, and Windows service and process names, all held as public static fields.
 */
namespace Midalin.MW.OMInstall.Business.InstallManager
{
    public class CommonConst
    {
        public CommonConst()
        { }

        /// <summary>
        /// InstallManagerHelper reads and resets DmSilentMode under the Onsite Manager Install
        /// registry key; the text "true", in any letter case, marks a silent new install.
        /// </summary>
        public static string RegKeyDmSilentMode = "DmSilentMode";
        public static string RegKeyDmExitError = "DmExitError";
        public static string RegKeyDmExitCode = "DmExitCode";


        public static string XmlFileNameMWSetting = "MWSetting.xml";
        public static string XmlFileNameMWTempalteInfo = "MWTempalteInfo.xml";

        public static string SerivceNameMWExpertSystem = "MWExpertSystem";
        public static string SerivceNameOMNetworkService = "OMNetworkService";
        public static string SerivceNameMWExpertSystemHelper = "MWExpertSystemHelper";
        public static string SerivceNameMWInstallLauncher = "MWInstallLauncher";
        public static string ProcessNameMWInstallLauncher = "MWInstallLauncher";

        public static string OMNewInstallUI_RebootPending = "OMNewInstallUI_RebootPending";
    }
}
