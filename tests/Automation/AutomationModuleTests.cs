using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Xml;
using LANRITOR.DataAccess.Sql;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.MWExpertSystem.Business.Automation;
using Midalin.MW.SCInterface.RmmAgent.Automation;
using Midalin.MW.SCInterface.RmmAgent.Scheduling;
using Midalin.MW.SCInterface.RmmAgent.Scheduling.AutomationScheduling;
using Xunit;

namespace LANRITOR.Tests.Automation
{
    /// <summary>
    /// The service's automation module, started as the service starts it (Entry.Main), on a fresh
    /// MWData; its tasks run through MWAutomationRunner.exe and cmd.exe (stubs/CmdExe) in the
    /// tests' folder. It sets the data layer's process-wide connection, so it runs apart.
    /// </summary>
    [Collection("MWData database")]
    public class AutomationModuleTests : IDisposable
    {
        private readonly string databaseFile = Path.Combine(ProgramRunner.NewDir(), "MWData.sdf");

        public AutomationModuleTests()
        {
            // Finalizers pending from earlier classes (seen after the WCF test in tests/Desktop) close
            // handles whose numbers a new SQLite file may be given; they run before it is opened.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + databaseFile, DatabaseType.SqlCe);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + databaseFile).CreateDatabase();
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql"));
            foreach (string statement in schema.Split(';'))
            {
                if (statement.Trim().Length > 0)
                    SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(statement));
            }
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(
                "INSERT INTO Script (ScriptID, ScriptGuid, Version, EntryPointFileName) VALUES (1, @guid, '1.0', 'echo')",
                SqlHelperGeneric.CreateDbParameter("@guid", SqlDbType.UniqueIdentifier, Guid.NewGuid())));
        }

        public void Dispose()
        {
            AutomationTaskManager.Instance().OnOMStop();
            File.Delete(databaseFile);
        }

        static void AddTask(int id, string parameters, Schedule schedule)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, schedule);
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(
                    "INSERT INTO AutomatedTask (AutomatedTaskID, ScriptID, CommandLineParameters, ExecutionTimeout, Schedule) VALUES (@id, 1, @parameters, 60, @schedule)",
                    SqlHelperGeneric.CreateDbParameterInt("@id", id),
                    SqlHelperGeneric.CreateDbParameter("@parameters", SqlDbType.NText, parameters),
                    SqlHelperGeneric.CreateDbParameter("@schedule", SqlDbType.Image, stream.ToArray())));
            }
        }

        static DataTable Results()
        {
            return SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery("SELECT AutomatedTaskID, State, Error, Result FROM AutomatedTaskResult")).Tables[0];
        }

        static bool WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(60))
                Thread.Sleep(250);
            return condition();
        }

        [Fact]
        public void TaskScheduledForNow_RunsOnceThroughTheRunner_AndItsResultIsKept()
        {
            AddTask(5, "ran; exit 3", new OnceSchedule(DateTime.UtcNow));

            Entry.Main();

            Assert.True(WaitFor(() => Results().Rows.Count > 0));
            Thread.Sleep(3000);
            DataRow row = Assert.Single(Results().Rows.Cast<DataRow>());
            Assert.Equal(5, Convert.ToInt32(row["AutomatedTaskID"]));
            Assert.Equal((int)AutomationTaskState.ScriptError, Convert.ToInt32(row["State"]));
            var result = new XmlDocument();
            result.LoadXml((string)row["Result"]);
            XmlNode node = result.SelectSingleNode("/AutomatedTaskExecutionResults/AutomatedTaskExecutionResult");
            Assert.Equal("3", node["ReturnCode"].InnerText);
            Assert.Equal("ran", Encoding.UTF8.GetString(Convert.FromBase64String(node["StdOut"].InnerText)).Trim());
        }

        [Fact]
        public void DumpsNameTheSchedulesAndRunningTasks_ResetLoadsNewTasks_StopEndsTheRun()
        {
            var daily = new AutomationDaySchedule();
            daily.SetDaySchedule(new DateTime(2024, 3, 1, 9, 0, 0), DaySchedule.RunFrequency.OnceADay, null, null, "UTC");
            AddTask(7, "daily", daily);
            Entry.Main();
            Assert.Contains("Tag: 7", AutomationTaskManager.Instance().DumpTaskSchedules());
            Assert.Equal("Running Task Instances: N/A", AutomationTaskManager.Instance().DumpRunningTaskInstances());

            AddTask(8, "long; sleep 30", new OnceSchedule(DateTime.UtcNow));
            AutomationTaskManager.Instance().ResetScheduler();
            Assert.True(WaitFor(() => AutomationTaskManager.Instance().DumpRunningTaskInstances().Contains("AutomatedTaskID: 8 ")));
            AutomationTaskManager.Instance().ResetScheduler();   // the running once-task is not run a second time
            Thread.Sleep(3000);
            Assert.Single(AutomationTaskManager.Instance().DumpRunningTaskInstances().Split('\n'), l => l.Contains("AutomatedTaskID: 8 "));

            AutomationTaskManager.Instance().OnOMStop();
            Assert.True(WaitFor(() => Results().Rows.Count > 0));
            DataRow row = Assert.Single(Results().Rows.Cast<DataRow>());
            Assert.Equal((int)AutomationTaskState.ServiceShutdown, Convert.ToInt32(row["State"]));
            Assert.Equal("Running Task Instances: N/A", AutomationTaskManager.Instance().DumpRunningTaskInstances());
            Assert.Equal("Active Schedules: N/A", AutomationTaskManager.Instance().DumpTaskSchedules());
        }
    }
}
