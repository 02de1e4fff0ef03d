using System;
using System.IO;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Security.Cryptography;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.Business.Security.Cryptography;
using Xunit;

namespace LANRITOR.Tests.RemoteControl
{
    /// <summary>The on-site manager's key container on the MWData database (the SQL CE stand-in over SQLite), as the service's start uses it.</summary>
    public class KeyContainerTests : IDisposable
    {
        private readonly string databaseFile = Path.Combine(ProgramRunner.NewDir(), "MWData.sdf");

        public KeyContainerTests()
        {
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + databaseFile, DatabaseType.SqlCe);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + databaseFile).CreateDatabase();
            foreach (string statement in File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql")).Split(';'))
            {
                if (statement.Trim().Length > 0)
                    SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(statement, new System.Data.Common.DbParameter[0]));
            }
        }

        public void Dispose()
        {
            File.Delete(databaseFile);
        }

        [Fact]
        public void HierarchyIsEstablishedOnceAndStoredChained()
        {
            var container = new OnsiteManagerKeyContainer();
            container.EstablishHierarchy(Guid.NewGuid());
            string iv;
            string sealedText = new CryptoService(container).SymmetricEncrypt("secret", out iv);

            new OnsiteManagerKeyContainer().EstablishHierarchy(Guid.NewGuid());
            Assert.Equal("secret", new CryptoService(new OnsiteManagerKeyContainer()).SymmetricDecrypt(sealedText, iv));
            Assert.Equal(1L, Convert.ToInt64(SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery("SELECT COUNT(*) FROM [KeyHierarchy]"))));
        }
    }
}
