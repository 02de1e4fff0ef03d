-- The Microsoft Defender tables that SqlMicrosoftDefenderDataProvider reads and writes: the
-- settings the Service Center set for each device, and the settings last sent to it.
CREATE TABLE [MicrosoftDefender_DeviceTargetConfigs] (
    [DeviceID] INT NOT NULL PRIMARY KEY,
    [CloudDeliveredProtection] BIT NOT NULL,
    [AutomaticSampleSubmission] BIT NOT NULL,
    [ControlledFolderAccess] BIT NOT NULL,
    [ProtectedFolders] NTEXT NULL,
    [ExcludedFiles] NTEXT NULL,
    [ExcludedFolders] NTEXT NULL,
    [ExcludedProcesses] NTEXT NULL,
    [ExcludedExtensions] NTEXT NULL,
    [FullScanScheduleDay] INT NULL,
    [FullScanScheduleTime] INT NULL,
    [QuickScanScheduleTime] INT NULL,
    [QuickScanInterval] INT NULL,
    [DefinitionUpdateScheduleDay] INT NULL,
    [DefinitionUpdateScheduleTime] INT NULL,
    [DefinitionUpdateInterval] INT NULL
);
CREATE TABLE [MicrosoftDefender_DeviceUpdatedConfigs] (
    [DeviceID] INT NOT NULL PRIMARY KEY,
    [CloudDeliveredProtection] BIT NOT NULL,
    [AutomaticSampleSubmission] BIT NOT NULL,
    [ControlledFolderAccess] BIT NOT NULL,
    [ProtectedFolders] NTEXT NULL,
    [ExcludedFiles] NTEXT NULL,
    [ExcludedFolders] NTEXT NULL,
    [ExcludedProcesses] NTEXT NULL,
    [ExcludedExtensions] NTEXT NULL,
    [FullScanScheduleDay] INT NULL,
    [FullScanScheduleTime] INT NULL,
    [QuickScanScheduleTime] INT NULL,
    [QuickScanInterval] INT NULL,
    [DefinitionUpdateScheduleDay] INT NULL,
    [DefinitionUpdateScheduleTime] INT NULL,
    [DefinitionUpdateInterval] INT NULL,
    [LastUpdateTime] DATETIME NOT NULL
);
