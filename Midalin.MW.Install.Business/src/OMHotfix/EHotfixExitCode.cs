// As per spec, start with 100 since MSI will go crazy with other exit codes.
namespace Midalin.MW.Install.Business.OMHotfix
{
    /// <summary>
    /// Exit codes returned by the hotfix. Non-zero values start at 100 per the header note, and
    /// each hundred groups one area: services, DLL patching, database, and configuration.
    /// </summary>
    public enum EHotfixExitCode : int
    {
        Succeeded = 0,
        NotSupportedTargetVersion = 100,
        FailedToStopMWExpertSystemService = 200,
        FailedToStartMWExpertSystemService = 201,
        FailedToStopOMNetworkService = 300,
        FailedToStartOMNetworkService = 301,
        FailedToPatchDll = 500,
        FailedToUpgradeDatabase = 600,

        FailedToUpdateMWExpertSystemConfigurationFile = 900,
        UnexpectedError = 999
    }
}
