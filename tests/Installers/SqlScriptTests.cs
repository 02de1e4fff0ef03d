using System.IO;
using System.Linq;
using Midalin.MW.Install.Business.SqlScript;
using Xunit;

namespace LANRITOR.Tests.Installers
{
    /// <summary>The upgrade scripts' XML list and GO splitting (034 SqlScriptUtils, SqlScriptFile, SqlQueryList).</summary>
    public class SqlScriptTests
    {
        [Fact]
        public void UpgradeListSplitsOnGoAndAppendsTransactionParts()
        {
            string dir = ProgramRunner.NewDir();
            File.WriteAllText(Path.Combine(dir, "a.sql"), "CREATE TABLE T (A INT)\nGO\n\ngo\nINSERT INTO T VALUES (1) -- GOOD\n  GO  \n");
            File.WriteAllText(Path.Combine(dir, "part.sql"), "UPDATE T SET A = 2");
            File.WriteAllText(Path.Combine(dir, "b.sql"), "DELETE FROM T");
            string config = Path.Combine(dir, "upgrade.xml");
            File.WriteAllText(config, "<upgrade><file type='sql' path='a.sql' isContainer='True'><transactionPart path='part.sql'/></file>"
                + "<file type='sql' path='b.sql' executionMethod='PrmQueryList'/><file type='xml' path='missing.sql'/></upgrade>");

            var files = SqlScriptUtils.ReadSqlConfigFile(config, true, SqlExecutionMethod.PrmQueryList_InTransaction);

            Assert.Equal(new[] { "a.sql", "b.sql" }, files.Select(f => f.FileName));
            Assert.Equal(new[] { "CREATE TABLE T (A INT)", "INSERT INTO T VALUES (1) -- GOOD", "UPDATE T SET A = 2" },
                files[0].QList.Select(q => q.Sql.Trim()));
            Assert.Equal(SqlExecutionMethod.PrmQueryList_InTransaction, files[0].ExecutionMethod);
            Assert.Equal(SqlExecutionMethod.PrmQueryList, files[1].ExecutionMethod);
        }

        [Fact]
        public void AListedScriptThatIsMissingStopsTheRead()
        {
            string dir = ProgramRunner.NewDir();
            string config = Path.Combine(dir, "install.xml");
            File.WriteAllText(config, "<install><script enabled='true' filename='nothere.sql'/></install>");
            Assert.Throws<FileNotFoundException>(() => SqlScriptUtils.ReadSqlConfigFile(config, false, SqlExecutionMethod.PrmQueryList));
        }
    }
}
