-- The site's side of the reliable transmission to the Service Center: one counter row per
-- communication controller and its queue of numbered packages. Plain SQL that SQL Server Compact
-- and SQLite (behind the SQL CE stand-in) both run. Each statement ends with a semicolon.
CREATE TABLE [CommunicationController] (
    [CommunicationControllerID] INT NOT NULL PRIMARY KEY,
    [MaxPackageID] INT NOT NULL,
    [AckProcessedID] INT NOT NULL,
    [AckReceivedID] INT NOT NULL,
    [ProcessedID] INT NOT NULL,
    [ReceivedID] INT NOT NULL
);
CREATE TABLE [CommunicationPackage] (
    [CommunicationControllerID] INT NOT NULL,
    [SequenceID] INT NOT NULL,
    [ReferenceID] UNIQUEIDENTIFIER NOT NULL,
    [Data] IMAGE NOT NULL,
    [DataLength] BIGINT NOT NULL,
    PRIMARY KEY ([CommunicationControllerID], [SequenceID])
);
