using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using LANRITOR.Common;
using LANRITOR.Common.AttributeBasedAlert;
using LANRITOR.Common.WindowsEvent;
using LANRITOR.DataAccess.Sql;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.MWExpertSystem.Business.Alerting;
using Midalin.MW.OM.MWExpertSystem.Business.RmmAgentFramework;
using Midalin.MW.SCInterface.RmmAgent.Monitoring.WindowsEventNT6;
using Xunit;

namespace LANRITOR.Tests.Alerting
{
    /// <summary>
    /// The service's alerting module, started as the service starts it (Entry.Main) or in the
    /// service process, on a fresh site's MWData database (the SQL CE stand-in over SQLite) holding
    /// the rules of each test. Rule IDs differ from test to test, since the module keeps one
    /// tracker a rule for the process.
    /// </summary>
    public class AlertingTests : IDisposable
    {
        private readonly string databaseFile = Path.Combine(Service.ServiceProcess.NewSite(), "MWData.sdf");
        private readonly DateTime t0 = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc);

        public AlertingTests()
        {
            SqlHelperGeneric.NonMWExperSystemOnly_SetInstance("Data Source=" + databaseFile, DatabaseType.SqlCe);
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + databaseFile).CreateDatabase();
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql"));
            foreach (string statement in schema.Split(';'))
            {
                if (statement.Trim().Length > 0)
                    Run(statement);
            }
            Run("INSERT INTO AlertType (AlertTypeID, AlertTypeName, IsLegacy90, AlertSourceType) VALUES (3, 'PerformanceCounters', 0, 1)");
            AlertBuffer.Instance.TakeAlerts();
        }

        public void Dispose()
        {
            AlertBuffer.Instance.TakeAlerts();
            File.Delete(databaseFile);
        }

        private static void Run(string sql, params object[] values)
        {
            var parameters = new System.Data.Common.DbParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
                parameters[i] = SqlHelperGeneric.CreateDbParameter("@p" + i, values[i] ?? DBNull.Value);
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sql, parameters));
        }

        private static object Scalar(string sql)
        {
            return SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery(sql));
        }

        private static void StoreCpuRule(int alertRuleID, int occurrences, int minutes)
        {
            Run("INSERT INTO AlertRule (AlertRuleID, AlertID, AlertTypeID, OccurrencesThreshold, OccurrencesThresholdIntervalInMins) VALUES (@p0, 40, 3, @p1, @p2)", alertRuleID, occurrences, minutes);
            Run("INSERT INTO AlertRuleAttribute (AlertRuleID, AlertAttributeTypeID, Name, Value, DataType) VALUES (@p0, 1, 'CpuLoad', '90', 'Double')", alertRuleID);
        }

        private static void Cpu(int deviceID, DateTime time, double load)
        {
            AlertFactory.Instance().ProcessDataPoint(AlertType.PerformanceCounters, deviceID, time,
                new List<DataPointAttributeData> { new DataPointAttributeData { Name = "CpuLoad", Value = load, DataType = "Double" } });
        }

        private static void StoreEventRule(int alertRuleID, string detailsSearchOptions)
        {
            Run("INSERT INTO WindowsEventNT6AlertRule (AlertRuleID, EventLog, EventSource, EventSourceOperator, EventID, EventIDOperator, EventLevel, EventLevelOperator, DetailsSearchOptions, OccurrencesThreshold) " +
                "VALUES (@p0, 'System', 'Disk', 1, 7, 1, 1, 1, @p1, 1)", alertRuleID, detailsSearchOptions);
        }

        private static WindowsEventNT6DataPoint Event(string source, int eventID, short level, string message)
        {
            return new WindowsEventNT6DataPoint(Guid.NewGuid(), 5, new WindowsEventNT6DataPoint.DataPoint(
                new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc), "System", source, eventID, message, level, MWWindowsEventCollectionMethod.DotNet));
        }

        [Fact]
        public void ValueOverTheRuleLimitTheSetNumberOfTimesWithinTheWindowRaisesOneAlert()
        {
            StoreCpuRule(101, 3, 10);
            Entry.Main();

            Cpu(7, t0, 95);
            Cpu(7, t0.AddMinutes(1), 50);   // under the limit: no occurrence
            Cpu(7, t0.AddMinutes(2), 91);
            Assert.Empty(AlertBuffer.Instance.TakeAlerts());

            // Three times over the limit, but never three within ten minutes.
            Cpu(8, t0, 95);
            Cpu(8, t0.AddMinutes(6), 95);
            Cpu(8, t0.AddMinutes(12), 95);
            Assert.Empty(AlertBuffer.Instance.TakeAlerts());

            Cpu(7, t0.AddMinutes(3), 90);
            List<DataSet> alerts = AlertBuffer.Instance.TakeAlerts();
            DataSet alert = Assert.Single(alerts);
            Assert.Equal(40, alert.Tables["Alert"].Rows[0]["AlertID"]);
            Assert.Equal(7, alert.Tables["Alert"].Rows[0]["ObjectID"]);
            Assert.Equal("Device", alert.Tables["Alert"].Rows[0]["ObjectType"]);
            Assert.Equal(AlertType.PerformanceCounters, LANRITOR.Common.AttributeBasedAlert.StronglyTypedSchema.AttributesBasedRaiseAlert.GetAlertTypeFromTableName(alert.Tables[1]));
            Assert.Equal(101, alert.Tables[1].Rows[0]["AlertRuleID"]);
            // The occurrences are kept in the database, the ones out of device 8's window dropped.
            Assert.Equal(3L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM AlertOccurrence WHERE ObjectID = 7")));
            Assert.Equal(2L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM AlertOccurrence WHERE ObjectID = 8")));
        }

        [Fact]
        public void InTheServiceACounterRuleIsRaisedBySamplesOfItsCounterOnly()
        {
            // The type's CounterID names the counter (a key attribute), its SampleValue is a limit.
            Run("INSERT INTO AlertAttributeType (AlertAttributeTypeID, AlertTypeID, AttributeName, DataType, KeyIndex) VALUES (1, 3, 'CounterID', 'Int32', 0), (2, 3, 'SampleValue', 'Double', NULL)");
            Run("INSERT INTO AlertRule (AlertRuleID, AlertID, AlertTypeID) VALUES (501, 50, 3)");
            Run("INSERT INTO AlertRuleAttribute (AlertRuleID, AlertAttributeTypeID, Name, Value, DataType) VALUES (501, 1, 'CounterID', '7', 'Int32'), (501, 2, 'SampleValue', '0', 'Double')");
            Run("INSERT INTO MWConfig ([Key], [Value]) VALUES ('Registered', 'true'), ('InstallationID', @p0), ('CustomerGuid', @p0)", Guid.NewGuid().ToString());
            string site = Path.GetDirectoryName(databaseFile);
            Service.ServiceProcess.InstallBin(site, "http://127.0.0.1:9/");
            File.WriteAllText(Path.Combine(site, "bin", "CSharpCode.cs"), @"using Midalin.MW.OM.MWExpertSystem.Business.Monitoring; using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PerformanceCounter;
public class RunCSharp { public static void Run() { for (int i = 7; i < 9; i++) MonitoringService.Instance.AddMonitor(new PerformanceCounterMonitor { CounterID = i,
    Device = new LANRITOR.ExpertSystem.Factories.Device { DeviceID = 5 + i }, PollingInterval = System.TimeSpan.FromHours(1), StartDelayInterval = System.TimeSpan.FromHours(1),
    Counter = new System.Diagnostics.PerformanceCounter(""Processor"", ""% Processor Time"", ""_Total"", true) }); } }");
            using (var service = new Service.ServiceProcess(site))
            {
                Assert.True(service.WaitFor("1 attribute-based rules"), service.Output);
                service.Send(((int)LightAgentConstants.Command.RunCSharpCode).ToString());
                service.Send(((int)LightAgentConstants.Command.CheckPerfCountersNow).ToString());   // polls counter 7 of device 12 and counter 8 of device 13
                Assert.True(service.WaitFor("SCAN Performance Counter Monitor End"), service.Output);
                Assert.Contains("Alert raised: AlertRuleID 501, PerformanceCounters 12", service.Output);
                Assert.DoesNotContain("PerformanceCounters 13", service.Output);
            }
        }

        [Fact]
        public void WindowsEventMatchingTheRuleRaisesAnAlertAndOthersDoNot()
        {
            StoreEventRule(201, null);
            Entry.Main();

            AlertFactory.Instance().ProcessWindowsEventNT6(new[]
            {
                Event("Tcpip", 7, 1, "x"),                  // other source
                Event("Disk", 8, 1, "x"),                   // other event ID
                Event("Disk", 7, 2, "x"),                   // warning, not error
            });
            Assert.Empty(AlertBuffer.Instance.TakeAlerts());
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM WindowsEventNT6Alert")));

            AlertFactory.Instance().ProcessWindowsEventNT6(new[] { Event("disk", 7, 1, "bad block") });
            DataTable raised = Assert.Single(AlertBuffer.Instance.TakeAlerts()).Tables[0];
            Assert.Equal("WindowsEventNT6RaiseAlert_102_201_5", raised.TableName);
            Assert.Equal("bad block", raised.Rows[0]["EventDetails"]);
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM WindowsEventNT6Alert WHERE AlertRuleID = 201 AND DeviceID = 5")));
        }

        [Fact]
        public void SynchronizingAlertSubjectsLoadsNewRulesAndDropsDeletedOnes()
        {
            Entry.Main();
            StoreCpuRule(301, 1, 5);
            Cpu(9, t0, 99);
            Assert.Empty(AlertBuffer.Instance.TakeAlerts());

            AlertFactory.Instance().SynchronizeAlertSubjects();
            Cpu(9, t0.AddMinutes(1), 99);
            Assert.Single(AlertBuffer.Instance.TakeAlerts());

            Run("UPDATE AlertRule SET Deleted = 1 WHERE AlertRuleID = 301");
            AlertFactory.Instance().SynchronizeAlertSubjects();
            Cpu(9, t0.AddMinutes(2), 99);
            Assert.Empty(AlertBuffer.Instance.TakeAlerts());
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM AlertOccurrence WHERE AlertRuleID = 301")));
        }

        [Fact]
        public void TranslationTurnsPlainSearchTextIntoSearchOptionsThatTheRulesMatchWith()
        {
            string regex = new SearchOptions("^time.*", true, false, false, true, null).ToXmlString();
            StoreEventRule(401, "timeout");
            StoreEventRule(402, regex);
            Run("INSERT INTO OMMonitoredEvent (ID, EventID, Severity, Log, Source, SearchText) VALUES (1, 7, 1, 'System', 'Disk', 'disk full')");
            Run("INSERT INTO AlertRule (AlertRuleID, AlertID, AlertTypeID) VALUES (403, 41, 3)");
            Run("INSERT INTO AlertRuleAttribute (AlertRuleID, AlertAttributeTypeID, Name, Value, DataType) VALUES (403, 2, 'DetailsSearchOptions', 'error', 'string')");

            MonitoringAlertRulesTranslation.TranslateAllRules();

            SearchOptions rule = SearchOptions.FromXmlString((string)Scalar("SELECT DetailsSearchOptions FROM WindowsEventNT6AlertRule WHERE AlertRuleID = 401"));
            Assert.Equal(new SearchOptions("timeout", true, false, false, false, false), rule);
            Assert.Equal(regex, Scalar("SELECT DetailsSearchOptions FROM WindowsEventNT6AlertRule WHERE AlertRuleID = 402"));
            Assert.Equal("disk full", SearchOptions.FromXmlString((string)Scalar("SELECT DetailsSearchOptions FROM OMMonitoredEvent WHERE ID = 1")).SearchString);
            Assert.Equal("error", SearchOptions.FromXmlString((string)Scalar("SELECT Value FROM AlertRuleAttribute WHERE AlertRuleID = 403")).SearchString);

            // The translated rule finds its text in any case; the regular expression one does not
            // match text that only contains it.
            Entry.Main();
            AlertFactory.Instance().ProcessWindowsEventNT6(new[] { Event("Disk", 7, 1, "Disk TIMEOUT on port 2") });
            DataTable raised = Assert.Single(AlertBuffer.Instance.TakeAlerts()).Tables[0];
            Assert.Equal(401, raised.Rows[0]["AlertRuleID"]);
        }
    }
}
