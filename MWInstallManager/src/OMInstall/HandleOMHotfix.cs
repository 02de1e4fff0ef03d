using MWInstallManager.DMInstaller;

namespace MWInstallManager.OMInstall
{
    /// <summary>
    /// The Onsite Manager hotfix: as the Device Manager's (HandleDMHotfix), with the
    /// OMNetworkService stopped and started beside MWExpertSystem.
    /// </summary>
    public class HandleOMHotfix : HandleDMHotfix
    {
        public HandleOMHotfix() : base("Onsite Manager", CommonConst.SerivceNameMWExpertSystem, CommonConst.SerivceNameOMNetworkService)
        {
        }

        public static new bool InstallHotfix()
        {
            return new HandleOMHotfix().Install();
        }
    }
}
