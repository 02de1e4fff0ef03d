using System;
using System.Collections.Generic;
using System.IO;
using LANRITOR.Common;
using LANRITOR.DataAccess.Sql;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.DataAccess.Discovery;
using Xunit;

namespace LANRITOR.Tests.DataAccess
{
    /// <summary>
    /// The on-site manager's data layer on a SQL CE database (the stand-in over SQLite), made
    /// fresh from the shipped schema for each test.
    /// </summary>
    public class DataAccessTests : IDisposable
    {
        private readonly string databaseFile = Path.Combine(ProgramRunner.NewDir(), "MWData.sdf");

        public DataAccessTests()
        {
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + databaseFile, DatabaseType.SqlCe);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + databaseFile).CreateDatabase();
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql"));
            foreach (string statement in schema.Split(';'))
            {
                if (statement.Trim().Length > 0)
                    SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(statement));
            }
        }

        public void Dispose()
        {
            File.Delete(databaseFile);
        }

        [Fact]
        public void SettingsAreWrittenReadAndDeletedInMWConfig()
        {
            Assert.Null(OMCommonDataProvider.GetValueFromMWConfig("OMVersion"));
            OMCommonDataProvider.SetValueInMWConfig("OMVersion", "1");
            OMCommonDataProvider.SetValueInMWConfig("OMVersion", "2");
            Assert.Equal("2", OMCommonDataProvider.GetValueFromMWConfig("OMVersion"));

            OMCommonDataProvider.DeleteKeyInMWConfig("OMVersion");
            Assert.Null(OMCommonDataProvider.GetValueFromMWConfig("OMVersion"));
        }

        private static ParameterizedQuery InsertSetting(string key, string value)
        {
            return new ParameterizedQuery("INSERT INTO MWConfig ([Key], [Value]) VALUES (@key, @value)",
                SqlHelperGeneric.CreateDbParameterNVarchar("@key", 100, key), SqlHelperGeneric.CreateDbParameterNVarchar("@value", 100, value));
        }

        [Fact]
        public void QueryListInTransactionWritesAllOrNothing()
        {
            ParameterizedQueryList queries = new ParameterizedQueryList { InsertSetting("A", "1"), InsertSetting("B", "2") };
            queries.ExecuteInTransaction();
            Assert.Equal("1", OMCommonDataProvider.GetValueFromMWConfig("A"));
            Assert.Equal("2", OMCommonDataProvider.GetValueFromMWConfig("B"));

            // The second insert repeats the key and fails, so the first is rolled back with it.
            ParameterizedQueryList failing = new ParameterizedQueryList { InsertSetting("C", "3"), InsertSetting("A", "4") };
            Assert.Throws<SqlHelperException>(() => failing.ExecuteInTransaction());
            Assert.Null(OMCommonDataProvider.GetValueFromMWConfig("C"));
            Assert.Equal("1", OMCommonDataProvider.GetValueFromMWConfig("A"));
        }

        [Fact]
        public void DiscoveryDeviceRoundTripsThroughGeneratedQueries()
        {
            DiscoveryAdoNetDbProvider provider = new DiscoveryAdoNetDbProvider();
            DiscoveryDevice device = DiscoveryDevice.CreateDiscoveryDevice(Guid.NewGuid());
            device.Name = "printer-2";
            device.NetworkRole = "Printer";
            device.IsLocal = false;
            provider.InsertDiscoveryDevice(device);

            DiscoveryDevice read = provider.GetDiscoveryDeviceByDeviceGuid(device.DeviceGuid);
            Assert.Equal(device.DeviceGuid, read.DeviceGuid);
            Assert.Equal("printer-2", read.Name);
            Assert.Equal("Printer", read.NetworkRole);
            Assert.False(read.IsLocal.Value);
            Assert.Null(read.DeviceGuidTag);
            Assert.Null(provider.GetDiscoveryDeviceByDeviceGuid(Guid.NewGuid()));

            provider.DeleteDiscoveryDeviceByDeviceGuid(device.DeviceGuid);
            Assert.Empty(provider.GetDiscoveryDevices());
        }

        [Fact]
        public void QueriesAreGeneratedFromDtoAttributes()
        {
            DiscoveryIpAddressDnsValidatedName name = DiscoveryIpAddressDnsValidatedName.CreateDiscoveryIpAddressDnsValidatedName("addr-1", "host");
            Assert.Equal("SELECT * FROM [DiscoveryIpAddressDnsValidatedName] WHERE [Address] = @Address AND [Name] = @Name",
                SqlHelperGeneric.GenerateSelectQueryByDtoPk(name).Sql);
            ParameterizedQuery byParent = SqlHelperGeneric.GenerateDeleteQueryByParentTablePk(name);
            Assert.Equal("DELETE FROM [DiscoveryIpAddressDnsValidatedName] WHERE [Address] = @Address", byParent.Sql);
            Assert.Equal("addr-1", byParent.Args[0].Value);

            // Child lists are not columns.
            ParameterizedQuery insert = SqlHelperGeneric.GenerateInsertQueryFromDtoObject(DiscoveryDeviceSnmpData.CreateDiscoveryDeviceSnmpData(Guid.NewGuid()));
            Assert.DoesNotContain("NetworkAdapters", insert.Sql);
            Assert.Contains("[SysName]", insert.Sql);
        }

        private static ManagedElementSpecification Disk(ManagedElementType type, Guid deviceGuid, string label, long size)
        {
            ManagedElementSpecification disk = new ManagedElementSpecification();
            disk.ManagedElementGuid = Guid.NewGuid();
            disk.ManagedElementTypeGuid = type.ManagedElementTypeGuid;
            disk.ObjectGuid = deviceGuid;
            disk.DateDiscovered = new DateTime(2024, 5, 1, 12, 0, 0);
            foreach (ManagedElementAttributeType attributeType in type.GetManagedElementAttributeTypes())
            {
                disk.AddAttribute(new ManagedElementAttributeSpecification
                {
                    AttributeName = attributeType.AttributeName,
                    ManagedElementAttributeTypeGuid = attributeType.ManagedElementAttributeTypeGuid,
                    Value = attributeType.AttributeName == "Label" ? (object)label : size
                });
            }
            return disk;
        }

        [Fact]
        public void ManagedElementChangeSetIsStoredThroughTheProvider()
        {
            ConcreteOMManagedElementProvider provider = new ConcreteOMManagedElementProvider();
            Guid typeGuid = Guid.NewGuid();
            ManagedElementType type = new ManagedElementType(typeGuid, "Disk", false) { SchemaName = "Plugin", TableName = "Disk", ManagedElementGuidColumnName = "DiskGuid" };
            type.AddManagedElementAttributeType(new ManagedElementAttributeType(Guid.NewGuid(), typeGuid, "Label", false, true, false, "System.String", "nvarchar"));
            type.AddManagedElementAttributeType(new ManagedElementAttributeType(Guid.NewGuid(), typeGuid, "Size", false, true, false, "System.Int64", "bigint"));
            provider.InsertManagedElementType(type);
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(@"CREATE TABLE [Plugin-Disk] ([DiskGuid] UNIQUEIDENTIFIER PRIMARY KEY, [DeviceGuid] UNIQUEIDENTIFIER NOT NULL,
                [DateCreated] DATETIME NOT NULL, [DateModified] DATETIME NOT NULL, [OMRowVersion] BLOB NOT NULL DEFAULT (randomblob(8)), [Label] NVARCHAR(50), [Size] BIGINT)"));

            type = provider.GetManagedElementType("Plugin", "Disk");
            Assert.Equal(2, type.GetManagedElementAttributeTypes().Count);

            Guid deviceGuid = Guid.NewGuid();
            ManagedElementSpecification c = Disk(type, deviceGuid, "C:", 100);
            ManagedElementSpecification d = Disk(type, deviceGuid, "D:", 200);
            provider.ResynManagedElements(deviceGuid, typeGuid, new List<ManagedElementSpecification> { c, d });
            Assert.Equal(2, provider.GetManagedElementsByTypeAndObject(typeGuid, deviceGuid).Count);
            Assert.NotNull(c.RowVersion);

            // The change set: C's label is deleted and its size modified.
            c.ChangeType = ChangeType.Modified;
            c.GetAttribute("Label").ChangeType = ChangeType.Deleted;
            c.GetAttribute("Size").Value = 150L;
            provider.UpdateManagedElementAndAttributes(c);
            ManagedElementSpecification stored = provider.GetManagedElement(typeGuid, c.ManagedElementGuid);
            Assert.Equal(150L, stored.GetAttribute("Size").Value);
            Assert.Null(stored.GetAttribute("Label"));

            provider.ResynManagedElements(deviceGuid, typeGuid, new List<ManagedElementSpecification> { d });
            Assert.Equal("D:", Assert.Single(provider.GetManagedElementsByTypeAndObject(typeGuid, deviceGuid)).GetAttribute("Label").Value);
        }

        [Fact]
        public void SiteElementKeyedByCustomerGuidIsStoredAndUpdatedThroughTheProvider()
        {
            ConcreteOMManagedElementProvider provider = new ConcreteOMManagedElementProvider();
            Guid typeGuid = Guid.NewGuid();
            ManagedElementType type = new ManagedElementType(typeGuid, "SiteDisk", true, true) { SchemaName = "Plugin", TableName = "SiteDisk", ManagedElementGuidColumnName = "CustomerGuid" };
            type.AddManagedElementAttributeType(new ManagedElementAttributeType(Guid.NewGuid(), typeGuid, "Label", false, true, false, "System.String", "nvarchar"));
            type.AddManagedElementAttributeType(new ManagedElementAttributeType(Guid.NewGuid(), typeGuid, "Size", false, true, false, "System.Int64", "bigint"));
            provider.InsertManagedElementType(type);
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(@"CREATE TABLE [Plugin-SiteDisk] ([CustomerGuid] UNIQUEIDENTIFIER PRIMARY KEY,
                [DateCreated] DATETIME NOT NULL, [DateModified] DATETIME NOT NULL, [OMRowVersion] BLOB NOT NULL DEFAULT (randomblob(8)), [Label] NVARCHAR(50), [Size] BIGINT)"));
            type = provider.GetManagedElementType("Plugin", "SiteDisk");

            // The site's row is keyed by the site guid, not by the element's own guid.
            Guid siteGuid = Guid.NewGuid();
            ManagedElementSpecification site = Disk(type, siteGuid, "main", 100);
            provider.ResynManagedElements(siteGuid, typeGuid, new List<ManagedElementSpecification> { site });
            Assert.NotNull(site.RowVersion);

            site.ChangeType = ChangeType.Modified;
            site.GetAttribute("Size").Value = 150L;
            provider.UpdateManagedElementAndAttributes(site);
            Assert.Equal(150L, Assert.Single(provider.GetManagedElementsByTypeAndObject(typeGuid, siteGuid)).GetAttribute("Size").Value);
        }
    }
}
