/*
 * Defines the command-line verbs that Program.Main compares against its first argument to choose
 * what to run. Each constant is one accepted value, and the match is exact and case-sensitive.
 * Several constant names differ from their string values, and the switch also accepts the literal
 * "DMSilentNewInstall", which has no constant here.
 */
namespace MWInstallManager
{
    public class MWInstallManagerArg
    {
        public const string DMManualInstallResultAfterReboot = "ShowDmManualInstallResultAfterReboot";
        public const string MWInstallLauncherDMNewInstall = "MWInstallLauncherDMNewInstall";
        public const string OMNewInstallUI = "OMNewInstallUI";
        public const string OMSilentNewInstallForImage = "OMSilentNewInstallForImage";
        public const string OMSilentConfigureForImage = "OMSilentConfigureForImage";
        public const string DMSilentConfigureForImage = "DMSilentConfigureForImage";
        public const string OMSilentNewInstall = "OMSilentNewInstall";
        public const string OMNewInstallAfterReboot = "OMNewInstallAfterReboot";
        public const string OMConfigurationUI = "OMConfigurationUI";
        public const string OMRegistrationUI = "OMRegistrationUI";
        public const string OMSilentRegistration = "OMSilentRegistration";
        public const string DMSilentRegistration = "DMSilentRegistration";
        public const string DMInstallerRegistration = "DMInstallerRegistration"; //Dec 31, 2021 - To be consistent with DM code and avoid confusion
        public const string DMInstallerRegistrationWithReportError = "DMInstallerRegistrationWithReportError";
        public const string Upgrade = "Upgrade";
        public const string RemoveMWInstallLauncherRebootPending = "RemoveMWInstallLauncherRebootPending";

        /// <summary>
        /// The switch matches the value "NewInstall", not the constant's name. The other two
        /// constants in this group likewise end in "Notification" rather than matching their names.
        /// </summary>
        public const string DMNewInstall = "NewInstall";
        public const string DMUninstall = "DMUninstallNotification";
        public const string OMUninstall = "OMUninstallNotification";

        public const string HandleDMHotfix = "HandleDMHotfix";
        public const string HandleOMHotfix = "HandleOMHotfix";
    }
}
