using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Midalin.MW.Business.Scheduling;
using Midalin.MW.OM.DataAccess;
using Midalin.MW.SCInterface.RmmAgent.Automation;
using Midalin.MW.SCInterface.RmmAgent.Scheduling;

namespace Midalin.MW.OM.MWExpertSystem.Business.Automation
{
    public static class Entry
    {
        public static void Main()
        {
            AutomationTaskManager.Instance().Start();
            AutomationTaskManager.Instance().ResetScheduler();
        }
    }

    /// <summary>
    /// Runs the automated tasks of MWData on their schedules: each due task runs through
    /// MWAutomationRunner.exe, a child process beside the service's exe, and the runner's XML
    /// result is kept in AutomatedTaskResult.
    /// </summary>
    public class AutomationTaskManager : ModuleManager<AutomationTaskManager>
    {
        private const string RunnerExe = "MWAutomationRunner.exe";

        /// <summary>
        /// One run of a task: its runner process while it runs.
        /// </summary>
        private class TaskInstance
        {
            public int AutomatedTaskID;
            public DateTime ScheduledRunTime;
            public DateTime StartTime;
            public Process Runner;
            public bool Stopped;
        }

        private readonly object instancesLock = new object();
        private readonly List<TaskInstance> runningInstances = new List<TaskInstance>();
        private Scheduler scheduler;

        public void OnOMStop()
        {
            lock (instancesLock)
            {
                if (scheduler != null)
                {
                    scheduler.Close();
                    scheduler = null;
                }
                foreach (TaskInstance instance in runningInstances)
                {
                    instance.Stopped = true;
                    try
                    {
                        instance.Runner.Kill();
                    }
                    catch (Exception ex)
                    {
                        logger.WarnFormat("OnOMStop: failed to stop the runner of task {0}: {1}", instance.AutomatedTaskID, ex.Message);
                    }
                }
            }
            OnStop();
        }

        public string DumpRunningTaskInstances()
        {
            lock (instancesLock)
            {
                if (runningInstances.Count == 0)
                {
                    return "Running Task Instances: N/A";
                }
                StringBuilder dump = new StringBuilder("Running Task Instances: ");
                foreach (TaskInstance instance in runningInstances)
                {
                    dump.AppendLine();
                    dump.AppendFormat("     AutomatedTaskID: {0} - ScheduledRunTime: {1} - StartTime: {2} - RunnerProcessID: {3}",
                        instance.AutomatedTaskID, instance.ScheduledRunTime, instance.StartTime, instance.Runner.Id);
                }
                return dump.ToString();
            }
        }

        public string DumpTaskSchedules()
        {
            lock (instancesLock)
            {
                return scheduler == null ? "Active Schedules: N/A" : scheduler.GetDump();
            }
        }

        /// <summary>
        /// Loads the tasks from MWData again and schedules them from now on; a once-task still
        /// running is left alone, and one with a result for its run time is not run again (one set to
        /// run immediately runs at the time it is queued, so any result of it counts).
        /// </summary>
        public void ResetScheduler()
        {
            List<Schedule> schedules = new List<Schedule>();
            DataTable tasks = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery("SELECT AutomatedTaskID, Schedule FROM AutomatedTask")).Tables[0];
            foreach (DataRow task in tasks.Rows)
            {
                using (MemoryStream stream = new MemoryStream((byte[])task["Schedule"]))
                {
                    Schedule schedule = (Schedule)new BinaryFormatter().Deserialize(stream);
                    schedule.Tag = task["AutomatedTaskID"];
                    if (schedule.ScheduleType == ScheduleType.Once && Convert.ToInt32(SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery(
                        "SELECT COUNT(*) FROM AutomatedTaskResult WHERE AutomatedTaskID = @AutomatedTaskID" + (((OnceSchedule)schedule).RunImmediately ? "" : " AND ScheduledRunTime = @ScheduledRunTime"),
                        SqlHelperGeneric.CreateDbParameterInt("@AutomatedTaskID", Convert.ToInt32(schedule.Tag)),
                        SqlHelperGeneric.CreateDbParameter("@ScheduledRunTime", SqlDbType.DateTime, ((OnceSchedule)schedule).RunTime)))) > 0)
                    {
                        continue;
                    }
                    schedules.Add(schedule);
                }
            }

            lock (instancesLock)
            {
                if (scheduler == null)
                {
                    scheduler = new Scheduler();
                    scheduler.Resume();
                }
                schedules.RemoveAll(s => s.ScheduleType == ScheduleType.Once && runningInstances.Any(i => i.AutomatedTaskID == Convert.ToInt32(s.Tag)));
                scheduler.ClearSchedules();
                scheduler.SubmitSchedules(RunTask, schedules);
                // SubmitSchedules wakes the scheduler's thread while it still reads as paused, so
                // that thread would plan the new schedules only minutes later; Pause and Resume
                // make it plan them now.
                scheduler.Pause();
                scheduler.Resume();
            }
            logger.InfoFormat("ResetScheduler: {0} automated tasks scheduled", schedules.Count);
        }

        /// <summary>
        /// The scheduler's callback: runs the task named by the schedule's tag.
        /// </summary>
        private void RunTask(object parameter, DateTime scheduledRunTime, DateTime? nextScheduledRunTime)
        {
            int taskID = Convert.ToInt32(parameter);
            string configFile = Path.Combine(Path.GetTempPath(), "AutomatedTask" + taskID + "-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                DataTable tasks = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(
                    "SELECT t.CommandLineParameters, t.ExecutionTimeout, t.EnablePowerShell, t.TaskPackage, s.EntryPointFileName " +
                    "FROM AutomatedTask t LEFT JOIN Script s ON t.ScriptID = s.ScriptID WHERE t.AutomatedTaskID = @AutomatedTaskID",
                    SqlHelperGeneric.CreateDbParameterInt("@AutomatedTaskID", taskID))).Tables[0];
                if (tasks.Rows.Count == 0)
                {
                    logger.WarnFormat("RunTask: automated task {0} is no longer in MWData", taskID);
                    return;
                }
                WriteRunnerConfig(tasks.Rows[0], configFile);

                string runnerDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(runnerDir, RunnerExe), "\"" + configFile + "\"")
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    WorkingDirectory = runnerDir,
                };
                TaskInstance instance = new TaskInstance { AutomatedTaskID = taskID, ScheduledRunTime = scheduledRunTime, StartTime = DateTime.UtcNow };
                lock (instancesLock)
                {
                    if (!IsInitialized)
                    {
                        return;
                    }
                    instance.Runner = Process.Start(startInfo);
                    runningInstances.Add(instance);
                }
                logger.InfoFormat("RunTask: automated task {0} started, runner process {1}", taskID, instance.Runner.Id);

                // The runner writes its result to stdout and only a short error text to stderr.
                string result = instance.Runner.StandardOutput.ReadToEnd();
                string errors = instance.Runner.StandardError.ReadToEnd();
                instance.Runner.WaitForExit();
                int exitCode = instance.Runner.ExitCode;
                lock (instancesLock)
                {
                    runningInstances.Remove(instance);
                }
                instance.Runner.Dispose();

                KeepResult(taskID, scheduledRunTime, instance.Stopped, exitCode, string.IsNullOrEmpty(result) ? errors : result);
            }
            catch (Exception ex)
            {
                logger.Error("RunTask: automated task " + taskID + " failed", ex);
            }
            finally
            {
                File.Delete(configFile);
            }
        }

        /// <summary>
        /// The runner's config for a single script: the script's entry point with the task's
        /// parameters; or, for a task package, its nodes (a root node's RunOrder is its index) and
        /// each node's actions as the chain items. Without an execution timeout the runner's own
        /// default applies.
        /// </summary>
        private static void WriteRunnerConfig(DataRow task, string configFile)
        {
            TimeSpan? timeout = Scheduler.TimeSpanFromSeconds(task, "ExecutionTimeout");
            bool enablePowerShell = task["EnablePowerShell"] != DBNull.Value && Convert.ToBoolean(task["EnablePowerShell"]);
            AutomatedTaskPackage package = null;
            if (task["TaskPackage"] != DBNull.Value)
            {
                using (MemoryStream stream = new MemoryStream((byte[])task["TaskPackage"]))
                {
                    package = (AutomatedTaskPackage)new BinaryFormatter().Deserialize(stream);
                }
            }

            new XElement("AutomatedTaskExecution",
                new XElement("ExecutionType", package == null ? 1 : 2),
                timeout.HasValue ? new XElement("TimeoutInMilliseconds", (long)timeout.Value.TotalMilliseconds) : null,
                new XElement("EnablePowerShell", enablePowerShell ? 1 : 0),
                package == null ? new XElement("Script",
                    new XElement("ScriptCommandLine", (task["EntryPointFileName"] + " " + task["CommandLineParameters"]).Trim()),
                    new XElement("ScriptType", 0)) : null,
                package == null ? null : new XElement("Package", package.Nodes.Select(node => new XElement("PackageNode",
                    new XElement("NodeGuid", node.AutomatedTaskNodeGuid),
                    node.RunOrder.HasValue ? new XElement("Index", node.RunOrder) : null,
                    new XElement("ScriptType", 0),
                    new XElement("ScriptCommandLine", (node.Script.EntryPointFileName + " " +
                        (node.ScriptParameters == null ? "" : string.Join(" ", node.ScriptParameters.Values))).Trim()),
                    node.Notifications == null ? null : new XElement("Notifications", node.Notifications.Select(notification => new XElement("Notification",
                        new XElement("NotificationGuid", notification.NotificationGuid),
                        new XElement("Condition", (int)notification.Condition),
                        new XElement("ConditionValue", notification.ConditionValue),
                        new XElement("Message", notification.Message))))))),
                package == null ? null : new XElement("PackageChainItems", package.Nodes.Where(node => node.Actions != null).SelectMany(node => node.Actions).Select(action => new XElement("PackageChainItem",
                    new XElement("SourcePackageNode", action.AutomatedTaskPackageNodeGuid),
                    new XElement("CheckType", (int)action.Condition),
                    new XElement("CheckValue", action.ConditionValue),
                    new XElement("ActionType", (int)action.ActionType),
                    action.NextAutomationPackageNodeGuidToRun.HasValue ? new XElement("DestPackageNode", action.NextAutomationPackageNodeGuidToRun) : null,
                    new XElement("Index", action.RunOrder))))).Save(configFile);
        }

        /// <summary>
        /// Stores the run's state and error (037's AutomationTaskState and AutomationTaskError)
        /// with the runner's result XML, or with its error text when it gave no result.
        /// </summary>
        private void KeepResult(int taskID, DateTime scheduledRunTime, bool stopped, int exitCode, string result)
        {
            AutomationTaskState state = AutomationTaskState.Succeeded;
            AutomationTaskError error = AutomationTaskError.AUTOMATIONTASK_ERROR_SUCCESS;
            if (stopped)
            {
                state = AutomationTaskState.ServiceShutdown;
                error = AutomationTaskError.AUTOMATIONTASK_ERROR_UNKNOWN;
            }
            else if (exitCode != 0)
            {
                state = AutomationTaskState.SystemError;
                error = AutomationTaskError.AUTOMATIONTASK_ERROR_GENERIC_ERROR;
            }
            else
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(result);
                foreach (XmlNode node in doc.SelectNodes("/AutomatedTaskExecutionResults/AutomatedTaskExecutionResult"))
                {
                    // Status: 1 normal completion, 2 timeout, 3 system error with its error code.
                    string status = node["Status"].InnerText;
                    if (status == "2")
                    {
                        state = AutomationTaskState.SystemError;
                        error = AutomationTaskError.AUTOMATIONTASK_ERROR_EXECUTION_TIMEOUT;
                    }
                    else if (status == "3")
                    {
                        state = AutomationTaskState.SystemError;
                        error = (AutomationTaskError)Convert.ToInt32(node["SystemErrorCode"].InnerText);
                    }
                    else if (node["ReturnCode"].InnerText != "0" && state == AutomationTaskState.Succeeded)
                    {
                        state = AutomationTaskState.ScriptError;
                    }
                }
            }

            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(
                "INSERT INTO AutomatedTaskResult (AutomatedTaskID, ScheduledRunTime, State, Error, Result) " +
                "VALUES (@AutomatedTaskID, @ScheduledRunTime, @State, @Error, @Result)",
                SqlHelperGeneric.CreateDbParameterInt("@AutomatedTaskID", taskID),
                SqlHelperGeneric.CreateDbParameter("@ScheduledRunTime", SqlDbType.DateTime, scheduledRunTime),
                SqlHelperGeneric.CreateDbParameterInt("@State", (int)state),
                SqlHelperGeneric.CreateDbParameterInt("@Error", (int)error),
                SqlHelperGeneric.CreateDbParameter("@Result", SqlDbType.NText, result)));
            logger.InfoFormat("RunTask: automated task {0} ended: {1}, {2}", taskID, state, error);
        }
    }
}
