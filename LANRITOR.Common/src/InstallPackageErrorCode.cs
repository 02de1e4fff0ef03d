/*
 * Defines the numeric codes an install package reports for failures and progress. The second block
 * only adds alias names for values already defined, so parsing a number gives a single value that
 * several names reach. Because of this, Enum.ToString on an aliased value may return any one of
 * its names, and Enum.GetValues lists repeated values. The existing ranges are automation 10–12,
 * hotfix 100–109, .NET 4 300–302 and manager 500–535.
 */
namespace LANRITOR.Common
{
    /// <summary>
    /// Codes are grouped in ranges: 10s automation, 100s hotfix, 300s .NET 4 install, 500s manager.
    /// NoValue = 0 is the default.
    /// </summary>
    public enum InstallPackageErrorCode
    {
        NoValue = 0,
        /// <summary>
        /// None is an alias of 0. Unknown further down is too, so a default-initialized value
        /// compares equal to NoValue, None and Unknown.
        /// </summary>
        None = NoValue,

        //automation
        Automation_ScriptExecutionError = 10,
        /// <summary>
        /// The automation codes 10–12 have no alias in the block below.
        /// </summary>
        Automation_InstallTimeOuted = 11,
        Automation_PendingDeviceOffline = 12,

        //hotfix
        HotfixFailedToCopyDll = 100, //PRD_UpdateDP_CopyDllFailure
        /// <summary>
        /// Hotfix codes run from 100 to 109 with no gaps, and each one has a LegacyHotfix_ alias
        /// further down. A switch cannot use a code and its alias as two case labels, because
        /// duplicate case values do not compile.
        /// </summary>
        HotfixFailedToStartExpert = 101, //PRD_UpdateDP_StartingExpertFailure
        HotfixFailedToStartOMNetwork = 102, //PRD_UpdateDP_StartingOMNetworkServiceFailure
        HotfixFailedToStopExpert = 103, //PRD_UpdateDP_StoppingExpertFailure
        HotfixFailedToStopOMNetwork = 104, //PRD_UpdateDP_StoppingOMNetworkServiceFailure
        HotfixFailedToUpdateConfigFile = 105, //PRD_UpdateDP_UpdatingConfigFileFailure
        HotfixFailedToUpdateDatabase = 106, //PRD_UpdateDP_UpdatingDBFailure
        HotfixUnexpectedError = 107, //PRD_DatProFail_UnexpectedError
        HotfixVersionNotSupported = 108, //PRD_UpdateDP_VersionNotSupported
        HotfixFailedToFindPackage = 109, //PRD_DatProFail_FailedToFindPackage
        /// <summary>
        /// The .NET 4 codes 300–302 come under the hotfix heading in the source but form their own
        /// 300s range.
        /// </summary>
        DotNet4Install_Failed = 300, //PRD_DotNet4InstallFailed  
        DotNet4Install_PendingReboot = 301, //PRD_DotNet4PendingReboot 
        DotNet4Install_PendingReboot_CannotAutoResume = 302, //PRD_DotNet4InstallerPendingRebootCannotAutoResume

        //manager
        Manager_InstallationFinishedSuccessfully = 500, // manager_InstallationFinishedSuccessfully 
        Manager_UnknownError = 501, // manager_UnknownError 
        /// <summary>
        /// 500, 510 and 511 are named as success and progress states, so a value in the 500s is not
        /// always a failure.
        /// </summary>
        Manager_Progress_InstallationLaunched = 510, // Manager_Progress_InstallationLaunched 
        Manager_Progress_SecondPackageDownloaded = 511, // Manager_Progress_SecondPackageDownloaded 
        Manager_FailedToDownloadSecondary = 512, // Manager_FailedToDownloadSecondary 
        Manager_FailedToUnzipSecondary = 513, // Manager_FailedToUnzipSecondary 
        Manager_OMNotSupportedOS = 514, // Manager_OMNotSupportedOS 
        Manager_FailedToCopySQLCEDLL = 515, //Manager_SqlceDllError 
        Manager_ServiceIsDisabled = 516, //Manager_ServiceIsDisabled
        /// <summary>
        /// 517 and 531 carry the same trailing text, but they are different values and compare
        /// unequal.
        /// </summary>
        Manager_DetectedOM = 517, //Manager_AlreadyInstalled_OM
        Manager_DetectedDeviceManagerFromAnotherSite = 518, //Manager_AlreadyInstalled_OMFromAnotherSite
        Manager_DetectedDeviceManagerFromThisSite = 519, //Manager_AlreadyInstalled_OMFromThisSite      
        Manager_AdministratorRights = 520, //Manager_NotAdministrator
        Mananger_TimeoutWaitingForAnotherInstallation = 521, //Manager_Timeout_WaitingForTheOtherSetupToComplete
        Manager_CannotUpgradeToSameVersion = 522, //Manager_Upgrade_SameVersion
        Manager_UpgradePreparationFailed = 523, //Manager_Upgrade_PreparationFailed
        Manager_UpgradeDatabaseFailed = 524, //Manager_Upgrade_ErrorUpdatingDatabase
        Manager_MsiInstallationFailed = 525, //Manager_MSI_InstallationFailed
        /// <summary>
        /// This is 526, which the alias FailedToUpdateDatabase below points to, not the 524
        /// database-upgrade code above.
        /// </summary>
        Manager_FailedToSaveSettings = 526, // Manager_FailedToSaveSettings
        Manager_FailedToRegister = 527, //Manager_FailedToRegister
        Manager_UnexpectedInstallationError = 528, //Manager_UnexpectedInstallationError
        Manager_FailedToInstallRedistributables = 529, //Manager_Redist_InstallationFailed
        /// <summary>
        /// 530, 531 and 532 have no alias in the block below.
        /// </summary>
        Manager_InvalidCommandLineParameter = 530, //Manager_InvalidCommandLineCargs
        Manager_DetectedDeviceManager = 531, // Manager_AlreadyInstalled_OM
        Manager_UserNotInSudoersFile = 532, // Manager_UserNotInSudoersFile
        Manager_OMNotSupportedSQLExpressVersion = 533, // Manager_OMSourceDatabaseNotSupported
        Manager_UpgradeInsufficientDiskSpace = 534, // Manager_UpgradeInsufficientDiskSpace
        Manager_DMNotSupportedOS = 535, //Manager_DMNotSupportedOS

        // the names MWInstallManager gives these codes
        Unknown = NoValue,
        LegacyHotfix_Failed_To_Copy_Hotfix = HotfixFailedToCopyDll,
        LegacyHotfix_Failed_To_Start_MWExpertSystem_Service = HotfixFailedToStartExpert,
        LegacyHotfix_Failed_To_Start_OMNetworkService = HotfixFailedToStartOMNetwork,
        LegacyHotfix_Failed_To_Stop_MWExpertSystem_Service = HotfixFailedToStopExpert,
        LegacyHotfix_Failed_To_Stop_OMNetworkService = HotfixFailedToStopOMNetwork,
        LegacyHotfix_Failed_To_Update_Config_File = HotfixFailedToUpdateConfigFile,
        LegacyHotfix_Failed_To_Update_Database = HotfixFailedToUpdateDatabase,
        LegacyHotfix_Unexpected_Error = HotfixUnexpectedError,
        LegacyHotfix_Version_Not_Supported = HotfixVersionNotSupported,
        LegacyHotfix_Package_NotFoundInSpecifiedPath = HotfixFailedToFindPackage,
        DotNetFramework4Failed = DotNet4Install_Failed,
        /// <summary>
        /// 301 has three names here: DotNetFramework4RequireReboot,
        /// PendingReboot301_SubxProceedAndCoord and UpgradeOrInstalledRequireReboot.
        /// </summary>
        DotNetFramework4RequireReboot = DotNet4Install_PendingReboot,
        PendingReboot301_SubxProceedAndCoord = DotNet4Install_PendingReboot,
        UpgradeOrInstalledRequireReboot = DotNet4Install_PendingReboot,
        DotNetFramework4CannotAutoResume = DotNet4Install_PendingReboot_CannotAutoResume,
        NewInstallSucceeded = Manager_InstallationFinishedSuccessfully,
        /// <summary>
        /// 501 has two aliases, UnknownDM501 and UnknownErrorWithoutErrorMessage.
        /// </summary>
        UnknownDM501 = Manager_UnknownError,
        UnknownErrorWithoutErrorMessage = Manager_UnknownError,
        SilentDmNewInstall_Launched = Manager_Progress_InstallationLaunched,
        ManualDmNewInstall_SecondaryDownloaded = Manager_Progress_SecondPackageDownloaded,
        FailedToDownloadSecondaryPackage = Manager_FailedToDownloadSecondary,
        FailedToUnzipSecondaryPackage = Manager_FailedToUnzipSecondary,
        NotSupportedOsForOM = Manager_OMNotSupportedOS,
        FailedToCopySQLCE = Manager_FailedToCopySQLCEDLL,
        MWServiceIsDisabled = Manager_ServiceIsDisabled,
        FoundNoteDM_Only_OM_DevicesAlreadyInstalled = Manager_DetectedOM,
        FoundOtherSiteMISInstalled = Manager_DetectedDeviceManagerFromAnotherSite,
        FoundSameSiteMISInstalled = Manager_DetectedDeviceManagerFromThisSite,
        NonAdministratorAccountMWInstallProgram = Manager_AdministratorRights,
        WaitTimeForAnotherInstallationTimeout = Mananger_TimeoutWaitingForAnotherInstallation,
        PackageCannotBeUpgradeToSameOrOlderVersion = Manager_CannotUpgradeToSameVersion,
        UpgradePrepareFailed = Manager_UpgradePreparationFailed,
        FailedToUpgradeDatabase = Manager_UpgradeDatabaseFailed,
        MsiInstallFailed = Manager_MsiInstallationFailed,
        /// <summary>
        /// This alias maps to Manager_FailedToSaveSettings (526), so a check against
        /// FailedToUpgradeDatabase (524) will not match it.
        /// </summary>
        FailedToUpdateDatabase = Manager_FailedToSaveSettings,
        IsiteLocatorFailedToRegister = Manager_FailedToRegister,
        UnexpectedExceptionInInstallation = Manager_UnexpectedInstallationError,
        FailedToInstallVC2005Redist = Manager_FailedToInstallRedistributables,
        SQLServerIsTooOld = Manager_OMNotSupportedSQLExpressVersion,
        NotEnoughSpaceForUpgrade = Manager_UpgradeInsufficientDiskSpace,
        /// <summary>
        /// This is the last member, so a new code added after it needs an explicit number to stay
        /// in its range. Without one, the compiler would assign 536, the value after 535.
        /// </summary>
        NotSupportedOsForDM = Manager_DMNotSupportedOS,
    }
}
