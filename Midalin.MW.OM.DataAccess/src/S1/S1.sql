-- The SentinelOne deployment table that SentinelOneDataProvider reads and writes.
CREATE TABLE [S1Deployment] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [RegistrationToken] NTEXT NULL,
    [DeploymentStatus] INT NOT NULL,
    [DeploymentStatusReasonCode] INT NOT NULL
);
