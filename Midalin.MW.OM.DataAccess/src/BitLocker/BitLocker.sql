-- The BitLocker tables that BitLockerSettingsDataProvider and EncryptableVolumeDataProvider read.
CREATE TABLE [BitLockerSettings] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL,
    [RecoveryKey] NVARCHAR(4000) NOT NULL,
    [IsEnabled] BIT NOT NULL,
    [EncryptUsedOnly] BIT NOT NULL,
    [GenerateKey] BIT NOT NULL,
    [DriveLetter] NVARCHAR(10) NOT NULL,
    [SiteName] NVARCHAR(255) NOT NULL,
    [DeviceName] NVARCHAR(255) NOT NULL,
    [Modified] DATETIME NOT NULL,
    [IVector] NVARCHAR(255) NOT NULL,
    [NeedsUpdate] BIT NOT NULL,
    PRIMARY KEY ([DeviceGuid], [DriveLetter])
);
CREATE TABLE [Asset_Win32_EncryptableVolume] (
    [Win32_EncryptableVolumeGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL,
    [DriveLetter] NVARCHAR(10) NOT NULL,
    [ProtectionStatus] INT NOT NULL,
    [ConversionStatus] INT NOT NULL
);
