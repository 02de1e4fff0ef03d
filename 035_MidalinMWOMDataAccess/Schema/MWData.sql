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
CREATE TABLE [KeyHierarchy] (
    [InstallationID] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AsymmetricPublicKey] VARBINARY(8000) NULL,
    [AsymmetricPrivateKey] VARBINARY(8000) NULL,
    [MasterIV] VARBINARY(8000) NULL,
    [MasterKey] VARBINARY(8000) NULL,
    [SymmetricIV] VARBINARY(8000) NULL,
    [SymmetricKey] VARBINARY(8000) NULL
);
