/*
 * Explicit exit codes with 0 for success. Failures are grouped in hundreds, with each stop and
 * start pair one apart and 999 for an unexpected error.
 */
namespace Midalin.MW.Install.Business.Hotfix
{
    public enum EOMHotfixExitCode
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
        UnexpectedError = 999,
    }
}
