-- The on-site manager MWData tables that the data layer's jobs read and write (settings,
-- certificates, managed element types, discovered devices, the change marks the service watches), in plain SQL that SQL Server Compact
-- and SQLite (behind the SQL CE stand-in) both run. Each statement ends with a semicolon.
CREATE TABLE [MWConfig] (
    [Key] NVARCHAR(100) NOT NULL PRIMARY KEY,
    [Value] NTEXT NULL
);
CREATE TABLE [Cert] (
    [Feature] NVARCHAR(100) NOT NULL,
    [CertName] NVARCHAR(100) NOT NULL,
    [Thumbprint] NVARCHAR(100) NULL,
    PRIMARY KEY ([Feature], [CertName])
);
CREATE TABLE [ManagedElementType] (
    [ManagedElementTypeGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [TypeName] NVARCHAR(256) NOT NULL,
    [IsSingleInstance] BIT NOT NULL,
    [IsForSite] BIT NOT NULL DEFAULT 0,
    [TableName] NVARCHAR(256) NULL,
    [ManagedElementGuidColumnName] NVARCHAR(256) NULL,
    [ME2CategoryID] INT NULL,
    [SchemaName] NVARCHAR(256) NULL
);
CREATE TABLE [ManagedElementAttributeType] (
    [ManagedElementAttributeTypeGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ManagedElementTypeGuid] UNIQUEIDENTIFIER NOT NULL REFERENCES [ManagedElementType] ([ManagedElementTypeGuid]),
    [AttributeName] NVARCHAR(256) NOT NULL,
    [IsKey] BIT NOT NULL,
    [IsMonitored] BIT NOT NULL,
    [DataType] NVARCHAR(256) NOT NULL,
    [IsArray] BIT NOT NULL,
    [SqlDataType] NVARCHAR(256) NULL,
    [DataLength] INT NULL,
    [IsIdentity] BIT NOT NULL,
    [IsPKMember] BIT NOT NULL
);
CREATE TABLE [DiscoveryDevice] (
    [DeviceGuid] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(300) NULL,
    [Description] NVARCHAR(300) NULL,
    [Manufacturer] NVARCHAR(200) NULL,
    [Model] NVARCHAR(200) NULL,
    [OperatingSystemName] NVARCHAR(200) NULL,
    [OperatingSystemFamily] NVARCHAR(200) NULL,
    [HardwareType] NVARCHAR(200) NULL,
    [NetworkRole] NVARCHAR(200) NULL,
    [DeviceGuidTag] UNIQUEIDENTIFIER NULL,
    [MergeAlgorithm] NVARCHAR(200) NULL,
    [ClassificationAlgorithm] NVARCHAR(200) NULL,
    [IsLocal] BIT NULL
);
CREATE TABLE [MWDataChange] (
    [TableName] NVARCHAR(128) NOT NULL PRIMARY KEY,
    [ChangeNumber] INT NOT NULL DEFAULT 0
);
-- Automated tasks (a script run on a binary-serialized schedule) and the runner results the
-- service's automation module keeps for them.
CREATE TABLE [Script] (
    [ScriptID] INT NOT NULL PRIMARY KEY,
    [ScriptGuid] UNIQUEIDENTIFIER NOT NULL,
    [Version] NVARCHAR(50) NULL,
    [EntryPointFileName] NVARCHAR(260) NOT NULL
);
CREATE TABLE [AutomatedTask] (
    [AutomatedTaskID] INT NOT NULL PRIMARY KEY,
    [ScriptID] INT NOT NULL REFERENCES [Script] ([ScriptID]),
    [CommandLineParameters] NTEXT NULL,
    [ExecutionTimeout] INT NULL,
    [EnablePowerShell] BIT NULL,
    [Schedule] IMAGE NOT NULL
);
CREATE TABLE [AutomatedTaskResult] (
    [AutomatedTaskID] INT NOT NULL,
    [ScheduledRunTime] DATETIME NOT NULL,
    [State] INT NOT NULL,
    [Error] INT NOT NULL,
    [Result] NTEXT NULL
);
