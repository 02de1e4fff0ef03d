using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using Xunit;

namespace LANRITOR.Tests.Installers
{
    /// <summary>
    /// OMConfigureCertificateTool.exe run as a process on a Device Manager (SQL CE stand-in) with the
    /// netsh stand-in: it reserves the AV service URLs, creates and stores the certificate, binds it,
    /// and "Uninstall" undoes it.
    /// </summary>
    public class CertificateToolTests : IDisposable
    {
        private const string InstallKey = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";
        private const string ServiceKey = @"System\CurrentControlSet\Services\MWExpertSystem";
        private readonly string dir = ProgramRunner.NewDir();

        public CertificateToolTests()
        {
            string db = Path.Combine(dir, "MWData.sdf");
            new SqlCeEngine("Data Source=" + db).CreateDatabase();
            using (var connection = new SqlCeConnection("Data Source=" + db))
            {
                connection.Open();
                string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql"));
                foreach (string sql in schema.Split(';'))
                {
                    if (sql.Trim().Length > 0)
                        using (var command = new SqlCeCommand(sql, connection)) command.ExecuteNonQuery();
                }
            }
            File.WriteAllText(Path.Combine(dir, "MWExpertSystem.exe.config"), "<configuration><MW><Primary><add key='DataConnectionString' value='Data Source="
                + db + "'/></Primary><Antivirus><add key='AvPolicyServicePort' value='7306'/></Antivirus></MW></configuration>");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "netsh.exe"), Path.Combine(dir, "netsh.exe"));
            LANRITOR.Common.Utils.WriteRegistryValue(InstallKey, "IsOML", "True");
            LANRITOR.Common.Utils.WriteRegistryValue(InstallKey, "MWProductVersion", "20.0.0.1");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ServiceKey))
            {
                key.SetValue("ImagePath", "\"" + Path.Combine(dir, "MWExpertSystem.exe") + "\"");
                key.Flush();
            }
            // Mono writes registry changes to disk late; the tool runs in its own process.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(LANRITOR.Common.Utils.RegistryRedirectionFor64bitMode(InstallKey), true))
                key.Flush();
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(ServiceKey, false);
        }

        [Fact]
        public void ConfigureStoresAndBindsTheCertificateAndUninstallRemovesIt()
        {
            string output;
            Assert.Equal(0, ProgramRunner.Run("OMConfigureCertificateTool.exe", dir, out output));

            string thumbprint;
            using (var connection = new SqlCeConnection("Data Source=" + Path.Combine(dir, "MWData.sdf")))
            using (var command = new SqlCeCommand("SELECT Thumbprint FROM Cert WHERE CertBinary IS NOT NULL", connection))
            {
                connection.Open();
                thumbprint = (string)command.ExecuteScalar();
            }
            Assert.False(string.IsNullOrEmpty(thumbprint));
            string netsh = File.ReadAllText(Path.Combine(dir, "netsh-http.txt"));
            Assert.Contains("urlacl https://+:7306/", netsh);
            Assert.Contains("urlacl https://+:7207/", netsh);
            Assert.Contains("sslcert 0.0.0.0:7306 certhash=" + thumbprint, netsh);
            Assert.True(InMyStore(thumbprint));

            Assert.Equal(0, ProgramRunner.Run("OMConfigureCertificateTool.exe", dir, out output, "Uninstall"));
            Assert.Equal("", File.ReadAllText(Path.Combine(dir, "netsh-http.txt")).Trim());
            Assert.False(InMyStore(thumbprint));
        }

        [Fact]
        public void ConfigureReplacesAStoredRowThatHasNoThumbprint()
        {
            string connectionString = "Data Source=" + Path.Combine(dir, "MWData.sdf");
            using (var connection = new SqlCeConnection(connectionString))
            using (var command = new SqlCeCommand("INSERT INTO Cert (Feature, CertName) VALUES ('Native AV', 'Obsavio RMM Onsite Manager Service')", connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }

            string output;
            try
            {
                Assert.Equal(0, ProgramRunner.Run("OMConfigureCertificateTool.exe", dir, out output));

                using (var connection = new SqlCeConnection(connectionString))
                using (var command = new SqlCeCommand("SELECT COUNT(*) FROM Cert WHERE Thumbprint IS NOT NULL AND CertBinary IS NOT NULL", connection))
                {
                    connection.Open();
                    Assert.Equal(1, command.ExecuteScalar());
                }
            }
            finally
            {
                ProgramRunner.Run("OMConfigureCertificateTool.exe", dir, out output, "Uninstall");
            }
        }

        private static bool InMyStore(string thumbprint)
        {
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            try { return store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false).Count > 0; }
            finally { store.Close(); }
        }
    }
}
