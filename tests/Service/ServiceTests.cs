using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using LANRITOR.Common;
using LANRITOR.DataAccess.Sql;
using LANRITOR.ExpertSystem.ManagerNS;
using log4net.Appender;
using log4net.Config;
using Midalin.MW.OM.DataAccess;
using Xunit;

namespace LANRITOR.Tests.Service
{
    /// <summary>
    /// Tests that set the data layer's process-wide connection run apart from all others.
    /// </summary>
    [CollectionDefinition("MWData database", DisableParallelization = true)]
    public class MWDataDatabaseCollection
    {
    }

    /// <summary>
    /// The MWExpertSystem service's core on a SQL CE database (the stand-in over SQLite) made from
    /// the shipped schema, reached the way the service reaches it: through the connection string
    /// provider that its Init sets.
    /// </summary>
    [Collection("MWData database")]
    public class ServiceTests : IDisposable
    {
        private readonly string databaseFile = Path.Combine(ProgramRunner.NewDir(), "MWData.sdf");

        private void UseDatabase(string file)
        {
            ConnectionStringProvider.CurrentProvider = new DefaultConnectionStringProvider(
                "Data Source=" + file + "; Password=; Max Database Size=512;", DefaultConnectionStringProvider.DB_PROVIDER_SQLCE35);
        }

        private void Execute(string sql, params object[] values)
        {
            using (var connection = new System.Data.SqlServerCe.SqlCeConnection("Data Source=" + databaseFile))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    var parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = values[i];
                    command.Parameters.Add(parameter);
                }
                command.ExecuteNonQuery();
            }
        }

        private void CreateDatabase()
        {
            UseDatabase(databaseFile);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + databaseFile).CreateDatabase();
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql"));
            foreach (string statement in schema.Split(';'))
            {
                if (statement.Trim().Length > 0)
                {
                    Execute(statement);
                }
            }
        }

        public void Dispose()
        {
            WatchMwData.StopWatch();
            File.Delete(databaseFile);
        }

        [Fact]
        public void DbConnectionTestFailsUntilTheDatabaseIsThereAndThenReadsTheSite()
        {
            UseDatabase(databaseFile);
            Assert.ThrowsAny<Exception>(() => DataBaseUtil.TestDbConnection());

            CreateDatabase();
            DataBaseUtil.TestDbConnection();
            Assert.Equal(Guid.Empty, DataBaseUtil.GetSiteGUID());
            Guid site = Guid.NewGuid();
            OMCommonDataProvider.SetValueInMWConfig("InstallationID", site.ToString());
            Assert.Equal(site, DataBaseUtil.GetSiteGUID());
        }

        private void SetChangeNumber(string table, int number)
        {
            Execute("DELETE FROM [MWDataChange] WHERE [TableName] = @p0", table);
            Execute("INSERT INTO [MWDataChange] ([TableName], [ChangeNumber]) VALUES (@p0, @p1)", table, number);
        }

        [Fact]
        public void WatchReportsOnlyTheTablesMarkedChangedAfterItsFirstRead()
        {
            CreateDatabase();
            DataBaseUtil.TestDbConnection();
            SetChangeNumber("PatchAgentConfigurations", 1);
            SetChangeNumber("Devices", 1);

            DBChangedEventArgs seen = null;
            var changed = new ManualResetEventSlim();
            EventHandler<DBChangedEventArgs> handler = (sender, args) => { seen = args; changed.Set(); };
            Manager.DbChanged += handler;
            try
            {
                WatchMwData.StartWatch(podPassthroughDelayMilliseconds: 10, initialChangeInterval: 0);
                Assert.False(changed.Wait(2500));

                SetChangeNumber("PatchAgentConfigurations", 2);
                Assert.True(changed.Wait(5000));
                Assert.Equal(new[] { "PatchAgentConfigurations" }, seen.ChangedTables);
            }
            finally
            {
                Manager.DbChanged -= handler;
            }
        }

        [Fact]
        public void LogEntriesReachLog4NetThroughTraceWhileTheTraceLevelLetsErrorsThrough()
        {
            var memory = new MemoryAppender();
            BasicConfigurator.Configure(memory);
            var traceListener = new Log4NetTraceListener();
            var entryListener = new MwLogEntryTraceListener();
            Trace.Listeners.Add(traceListener);
            OMLogger.Instance.Listeners.Add(entryListener);
            try
            {
                MwDiagnostics.TraceLevelGlobal.Level = TraceLevel.Off;
                MWLogger.Write(MWErrorCode.E10006, "hidden entry");

                MwDiagnostics.TraceLevelGlobal.Level = TraceLevel.Error;
                MWLogger.Write(MWErrorCode.E10006, "entry from another part");
                OMLogger.Write((MWErrorCode)Error.LogUnhandledException, new InvalidOperationException("unhandled entry"));

                string[] traced = memory.GetEvents().Where(e => e.LoggerName == "Trace").Select(e => e.RenderedMessage).ToArray();
                Assert.DoesNotContain(traced, m => m.Contains("hidden entry"));
                Assert.Contains(traced, m => m.Contains("entry from another part"));
                Assert.Contains(traced, m => m.Contains("unhandled entry") && m.Contains("UnhandledException"));
            }
            finally
            {
                OMLogger.Instance.Listeners.Remove(entryListener);
                Trace.Listeners.Remove(traceListener);
            }
        }
    }
}
