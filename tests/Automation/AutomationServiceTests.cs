using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Xml;
using LANRITOR.Common;
using LANRITOR.Tests.Service;
using Midalin.MW.OM.MWExpertSystem.Business.RmmAgentFramework;
using Midalin.MW.SCInterface.RmmAgent.Automation;
using Midalin.MW.SCInterface.RmmAgent.Scheduling;
using Xunit;

namespace LANRITOR.Tests.Automation
{
    /// <summary>
    /// The automation module as the service starts it: MWExpertSystem.exe on a registered site whose
    /// MWData holds a task package, run through MWAutomationRunner.exe beside it, and the
    /// automation custom commands sent to the service.
    /// </summary>
    public class AutomationServiceTests
    {
        static Guid NodeGuid(int node) { return new Guid("00000000-0000-0000-0000-00000000000" + node); }

        static AutomatedTaskPackage.PackageNode Node(int node, int? runOrder, string parameters, params AutomationPackageAction[] actions)
        {
            var script = new Script { EntryPointFileName = "echo" };
            var inputs = new Dictionary<Parameter, string> { { new Parameter { Key = AutomatedTask.ParameterInputsCommandLineKey }, parameters } };
            return new AutomatedTaskPackage.PackageNode(NodeGuid(node), script, inputs, actions.ToList(), runOrder, null);
        }

        static byte[] Serialized(object value)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return stream.ToArray();
            }
        }

        static void Execute(SqlCeConnection connection, string sql, params object[] parameters)
        {
            using (var command = new SqlCeCommand(sql, connection))
            {
                for (int i = 0; i < parameters.Length; i += 2)
                    command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1]);
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void PackageScheduledForNow_RunsOnceInTheChainsOrder_AndTheCustomCommandsReachTheModule()
        {
            // Roots 1 and 2; node 1's return code 2 goes to node 3 before root 2 runs.
            var package = new AutomatedTaskPackage(Guid.NewGuid(), Guid.NewGuid(), "chain", AutomationPackageTargetOSType.Windows, new List<AutomatedTaskPackage.PackageNode>
            {
                Node(1, 1, "one; exit 2", new AutomationPackageAction(Guid.NewGuid(), NodeGuid(1), AutomationPackageNodeCondition.ReturnCodeEquals,
                    AutomationPackageActionType.RunNextScript, NodeGuid(3), "2", 1)),
                Node(2, 2, "two"),
                Node(3, null, "three"),
            });
            string site = ServiceProcess.NewSite();
            string database = Path.Combine(site, "MWData.sdf");
            new SqlCeEngine("Data Source=" + database).CreateDatabase();
            using (var connection = new SqlCeConnection("Data Source=" + database))
            {
                connection.Open();
                foreach (string schema in new[] { "MWData.sql", "Communication.sql" })
                    foreach (string statement in File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", schema)).Split(';'))
                        if (statement.Trim().Length > 0)
                            Execute(connection, statement);
                Execute(connection, "INSERT INTO [MWConfig] ([Key], [Value]) VALUES ('Registered', 'true')");
                Execute(connection, "INSERT INTO [MWConfig] ([Key], [Value]) VALUES ('InstallationID', @id)", "@id", Guid.NewGuid().ToString());
                Execute(connection, "INSERT INTO [MWConfig] ([Key], [Value]) VALUES ('CustomerGuid', @id)", "@id", Guid.NewGuid().ToString());
                Execute(connection, "INSERT INTO AutomatedTask (AutomatedTaskID, ExecutionTimeout, Schedule, TaskPackage) VALUES (9, 60, @schedule, @package)",
                    "@schedule", Serialized(new OnceSchedule(DateTime.UtcNow)), "@package", Serialized(package));
                // Task 10 is set to run immediately: the scheduler queues it at the time it is submitted.
                Execute(connection, "INSERT INTO AutomatedTask (AutomatedTaskID, ExecutionTimeout, Schedule, TaskPackage) VALUES (10, 60, @schedule, @package)",
                    "@schedule", Serialized(new OnceSchedule()), "@package", Serialized(package));
            }

            using (var service = new ServiceProcess(site))
            {
                Assert.True(service.WaitFor("RunTask: automated task 9 ended"), service.Output);
                Assert.True(service.WaitFor("RunTask: automated task 10 ended"), service.Output);
                service.Send(((int)LightAgentConstants.Command.DumpRunningTaskInstances).ToString());
                Assert.True(service.WaitFor("Dump All Running Automation Task Instances End"), service.Output);
                service.Send(((int)LightAgentConstants.Command.DumpTaskSchedules).ToString());
                Assert.True(service.WaitFor("Dump Automation Task Schedules  End"), service.Output);
                // The once-task has run: nothing runs and the scheduler has dropped its schedule.
                Assert.Contains("Running Task Instances: N/A", service.Output);
                Assert.Contains("Active Schedules: N/A", service.Output);
                Assert.Single(Regex.Matches(service.Output, "automated task 9 ended"));

                // Reset reloads the tasks; a once-task with a result for its run time, or set to run immediately and with a result, is not run again.
                service.Send(((int)LightAgentConstants.Command.ResetTodayTasks).ToString());
                Assert.True(service.WaitFor("Automation Task Scheduler Reset End"), service.Output);
                Assert.Contains("ResetScheduler: 0 automated tasks scheduled", service.Output);
                service.Send("stop");
                Assert.True(service.WaitForExit(), service.Output);
            }

            using (var connection = new SqlCeConnection("Data Source=" + database))
            using (var command = new SqlCeCommand("SELECT State, Result, AutomatedTaskID FROM AutomatedTaskResult ORDER BY AutomatedTaskID", connection))
            {
                connection.Open();
                var runs = new List<int>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        runs.Add(Convert.ToInt32(reader.GetValue(2)));
                        Assert.Equal((int)AutomationTaskState.ScriptError, Convert.ToInt32(reader.GetValue(0)));
                        var result = new XmlDocument();
                        result.LoadXml(reader.GetString(1));
                        var nodes = result.SelectNodes("/AutomatedTaskExecutionResults/AutomatedTaskExecutionResult").Cast<XmlNode>();
                        Assert.Equal(new[] { NodeGuid(1), NodeGuid(3), NodeGuid(2) }, nodes.Select(n => new Guid(n["PackageNodeGuid"].InnerText)));
                        Assert.Equal("2", nodes.First()["ReturnCode"].InnerText);
                    }
                }
                Assert.Equal(new[] { 9, 10 }, runs);
            }
        }
    }
}
