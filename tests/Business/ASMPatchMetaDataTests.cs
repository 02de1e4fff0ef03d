using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using LANRITOR.Common;
using Midalin.MW.Business.ASM;
using Xunit;

namespace LANRITOR.Tests.Business
{
    /// <summary>ASM patch metadata read from a SQLite file that the test makes, found through the registry and the JSON config.</summary>
    public class ASMPatchMetaDataTests
    {
        static readonly Guid P1 = Guid.NewGuid(), P2 = Guid.NewGuid(), P3 = Guid.NewGuid(), P4 = Guid.NewGuid();

        static void MakeDatabases()
        {
            // Where the test host runs a shadow copy of System.Data.SQLite.dll, its native part goes beside it.
            string shadow = Path.Combine(Path.GetDirectoryName(typeof(SQLiteConnection).Assembly.Location), "SQLite.Interop.dll");
            if (!File.Exists(shadow) && File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SQLite.Interop.dll")))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SQLite.Interop.dll"), shadow);
            string dir = ProgramRunner.NewDir();
            string windowsDb = Path.Combine(dir, "windows.db"), macDb = Path.Combine(dir, "mac.db");
            foreach (string db in new[] { windowsDb, macDb })
            {
                using (var conn = new SQLiteConnection("Data Source=" + db))
                {
                    conn.Open();
                    var cmd = conn.CreateCommand();
                    cmd.CommandText = "create table PatchDetail (Guid text, BulletinId text, Notification text, Severity text, IsDownloadable int)";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "insert into PatchDetail values (@g, @b, @n, @s, @d)";
                    foreach (object[] row in new[]
                    {
                        new object[] { P1, "MS24-001", "APPLE-1", "Critical", 1 },
                        new object[] { P2, "MS24-001", "APPLE-1", "Bogus", 1 },
                        new object[] { P3, "MS24-002", "APPLE-2", "Low", 0 },
                        new object[] { P4, "MS24-003", "APPLE-3", null, 1 },
                    })
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@g", row[0].ToString());
                        cmd.Parameters.AddWithValue("@b", row[1]);
                        cmd.Parameters.AddWithValue("@n", row[2]);
                        cmd.Parameters.AddWithValue("@s", row[3]);
                        cmd.Parameters.AddWithValue("@d", row[4]);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            string config = Path.Combine(dir, "IvantiSQLiteDbConnectionString.json");
            File.WriteAllText(config, "{\"WindowsPatchDataDbFileLocation\":\"" + windowsDb + "\",\"MacPatchDataDbFileLocation\":\"" + macDb + "\"}");
            Utils.WriteRegistryValue(@"SOFTWARE\Obsavio MSP\Managed Workplace\MW.ASM.NanoserviceHost\MW.ASM.IVNT.Metadata.UpdateOrchestrator", "configLocation", config);
        }

        [Fact]
        public void DownloadablePatches_AreGroupedByBulletin_WithTheirSeverity()
        {
            MakeDatabases();
            var provider = new ASMPatchMetaDataProvider();

            var windows = provider.GetBulletinIdAndPatchUIDMetaData(new List<Guid> { P1, P2, P3, P4 }, OSType.Windows);
            Assert.Equal(new[] { "MS24-001", "MS24-003" }, windows.Keys);
            Assert.Equal(new[] { P1, P2 }, windows["MS24-001"].ConvertAll(i => i.PatchUID));
            Assert.Equal("Critical,None", string.Join(",", windows["MS24-001"].ConvertAll(i => i.Severity)));
            Assert.Equal(PatchSeverityType.None, windows["MS24-003"][0].Severity);

            var mac = provider.GetBulletinIdAndPatchUIDMetaData(new List<Guid> { P4 }, OSType.Mac);
            Assert.Equal(new[] { "APPLE-3" }, mac.Keys);

            Assert.Empty(provider.GetBulletinIdAndPatchUIDMetaData(new List<Guid>(), OSType.Suse));
            var ex = Assert.Throws<Exception>(() => provider.GetBulletinIdAndPatchUIDMetaData(new List<Guid> { P1 }, OSType.Suse));
            Assert.Contains("Sqlite DB file path not found", ex.Message);
        }
    }
}
