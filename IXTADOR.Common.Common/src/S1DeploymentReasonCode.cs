/*
 * Lists the reasons attached to a SentinelOne deployment outcome. None is 0, and the other codes
 * are grouped by hundreds: reboot needs, missing installer files, already installed, device
 * presence, disabled remote access, timeout, unsupported proxy authentication, and an unexpected
 * error at 9000.
 */
namespace IXTADOR.Common.Common
{
    public enum S1DeploymentReasonCode
    {
        None = 0,
        InstalledRebootPending = 100,
        PreviousUninstallRequiresReboot = 110,
        SentinelOneInstallerNotFound = 200,
        SentinelOneInstallScriptNotFound = 201,
        SentinelOneAlreadyInstalled = 300,
        DeviceDoesNotExist = 400,
        DeviceIsOffline = 500,
        WmiIsDisabled = 600,
        SshIsDisabled = 601,
        Timeout = 700,
        ProxyAuthTypeDigestNotSupported = 800,
        ProxyAuthTypeNegotiateNotSupported = 810,
        UnexpectedError = 9000,

        /// <summary>
        /// The S1-prefixed codes sit apart at 1000 and in a 2000–2007 block; explicit values keep
        /// each code's number fixed if members are reordered.
        /// </summary>
        S1AgentWithSameOrHigherVersionAlreadyExists = 1000,
        S1GeneralFailure = 2000,
        S1CannotUninstallPreviousAgent = 2001,
        S1CannotInstallNewAgent = 2002,
        S1FailedToUninstallOldAgent = 2003,
        S1RetryInSafeModeInstallDidNotRun = 2004,
        S1FailedToGetUpgradeApproval = 2005,
        S1AgentConfigurationIsBroken = 2006,
        S1UpgradeFailure = 2007,
    }
}
