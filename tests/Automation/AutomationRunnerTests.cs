using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Xunit;
using ActionType = MWAutomationRunner.MWAutomatedTaskPackageActionType;
using CheckType = MWAutomationRunner.MWAutomatedTaskPackageCheckType;
using ScriptType = MWAutomationRunner.MWAutomatedTaskScriptType;

namespace LANRITOR.Tests.Automation
{
    /// <summary>
    /// MWAutomationRunner started as a process. Its scripts run through "cmd.exe", here the stand-in
    /// from stubs/CmdExe, which lies in the tests' folder, the runner's working folder.
    /// </summary>
    public class AutomationRunnerTests
    {
        static XmlNodeList Run(string config, out int code, out string output)
        {
            string file = Path.Combine(ProgramRunner.NewDir(), "task.xml");
            File.WriteAllText(file, "<AutomatedTaskExecution>" + config + "</AutomatedTaskExecution>");
            code = ProgramRunner.Run("MWAutomationRunner.exe", AppDomain.CurrentDomain.BaseDirectory, out output, file);
            var doc = new XmlDocument();
            if (output.StartsWith("<AutomatedTaskExecutionResults>"))
                doc.LoadXml(output);
            return doc.SelectNodes("/AutomatedTaskExecutionResults/AutomatedTaskExecutionResult");
        }

        static string Script(int timeout, ScriptType type, string commandLine)
        {
            return "<ExecutionType>1</ExecutionType><TimeoutInMilliseconds>" + timeout + "</TimeoutInMilliseconds>" +
                   "<Script><ScriptCommandLine>" + commandLine + "</ScriptCommandLine><ScriptType>" + (int)type + "</ScriptType></Script>";
        }

        static string Text(XmlNode result, string name) { return result[name].InnerText; }

        static string Decoded(XmlNode result, string name) { return Encoding.UTF8.GetString(Convert.FromBase64String(Text(result, name))); }

        [Fact]
        public void Script_ResultHoldsItsOutputAndExitCode()
        {
            int code; string output;
            var results = Run(Script(30000, ScriptType.Batch, "echo hello; echo oops 1&gt;&amp;2; exit 3"), out code, out output);

            Assert.Equal(0, code);
            var r = Assert.Single(results.Cast<XmlNode>());
            Assert.Equal("1", Text(r, "Status"));
            Assert.Equal("3", Text(r, "ReturnCode"));
            Assert.Equal("hello", Decoded(r, "StdOut").Trim());
            Assert.Equal("oops", Decoded(r, "StdErr").Trim());
        }

        [Fact]
        public void Script_OutrunningTheTimeout_IsTimeoutWithoutReturnCode()
        {
            int code; string output;
            var r = Run(Script(1000, ScriptType.Batch, "sleep 3; echo late"), out code, out output)[0];

            Assert.Equal("2", Text(r, "Status"));
            Assert.Equal("", Text(r, "ReturnCode"));
            Assert.Equal("", Text(r, "StdOut"));
        }

        [Fact]
        public void MissingConfigFile_ExitsOneWithTheReason()
        {
            string output;
            int code = ProgramRunner.Run("MWAutomationRunner.exe", AppDomain.CurrentDomain.BaseDirectory, out output, "/nonexistent/task.xml");

            Assert.Equal(1, code);
            Assert.Contains("Config file /nonexistent/task.xml not found.", output);
        }

        [Fact]
        public void LogFileNamedUnderTheOnsiteManagerKey_GetsTheRunLogged()
        {
            string dir = ProgramRunner.NewDir(), log = Path.Combine(dir, "runner.log"), file = Path.Combine(dir, "task.xml"), output;
            string key = Path.Combine(dir, "registry", "LocalMachine", "software", "level platforms", "managed workplace", "onsite manager");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"MWAutomationRunnerLogFile\" type=\"string\">" + log + "</value></values>");
            File.WriteAllText(file, "<AutomatedTaskExecution>" + Script(30000, ScriptType.Batch, "exit 0") + "</AutomatedTaskExecution>");
            var env = new Dictionary<string, string> { { "MONO_REGISTRY_PATH", Path.Combine(dir, "registry") },
                { "PATH", AppDomain.CurrentDomain.BaseDirectory + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH") } };

            Assert.Equal(0, Tools.ToolRunner.Run("MWAutomationRunner.exe", env, "", out output, file));
            Assert.Contains("Start executing script", File.ReadAllText(log));
        }

        [Fact]
        public void PythonScript_WithoutPythonInTheRegistry_IsSystemError()
        {
            int code; string output;
            var r = Run(Script(30000, ScriptType.python, "%ApplicationPath% job.py"), out code, out output)[0];

            Assert.Equal("3", Text(r, "Status"));
            Assert.Equal("28", Text(r, "SystemErrorCode"));
            Assert.Equal("", Text(r, "ActualStartTime"));
        }

        static string Node(char id, int? index, string commandLine)
        {
            return "<PackageNode><NodeGuid>00000000-0000-0000-0000-00000000000" + id + "</NodeGuid>" +
                   (index.HasValue ? "<Index>" + index + "</Index>" : "") +
                   "<ScriptType>0</ScriptType><ScriptCommandLine>" + commandLine + "</ScriptCommandLine></PackageNode>";
        }

        static string Chain(char source, CheckType check, string value, ActionType action, char dest, int index)
        {
            return "<PackageChainItem><SourcePackageNode>00000000-0000-0000-0000-00000000000" + source + "</SourcePackageNode>" +
                   "<CheckType>" + (int)check + "</CheckType><CheckValue>" + value + "</CheckValue><ActionType>" + (int)action + "</ActionType>" +
                   (action == ActionType.GoToNode ? "<DestPackageNode>00000000-0000-0000-0000-00000000000" + dest + "</DestPackageNode>" : "") +
                   "<Index>" + index + "</Index></PackageChainItem>";
        }

        [Fact]
        public void Package_NodesRunInTheOrderTheChainGives_UntilExitPackage()
        {
            // a (root 1) goes to c (return code 0, chain index 1), then to b (regex on output, index 2), not
            // to d (return code 5); b's return code is not 7, so the package ends before root d.
            string config = "<ExecutionType>2</ExecutionType><TimeoutInMilliseconds>60000</TimeoutInMilliseconds><Package>" +
                Node('a', 1, "echo alpha") + Node('b', null, "echo b") + Node('c', null, "exit 4") + Node('d', 2, "echo d") +
                "</Package><PackageChainItems>" +
                Chain('a', CheckType.StandardOutputRegex, "al+pha", ActionType.GoToNode, 'b', 2) + Chain('a', CheckType.ReturnCodeEquals, "0", ActionType.GoToNode, 'c', 1) + Chain('a', CheckType.ReturnCodeEquals, "5", ActionType.GoToNode, 'd', 3) +
                Chain('b', CheckType.ReturnCodeNotEquals, "7", ActionType.ExitFromPackage, ' ', 1) +
                "</PackageChainItems>";
            int code; string output;
            var results = Run(config, out code, out output).Cast<XmlNode>().ToList();

            Assert.Equal(0, code);
            Assert.Equal(new[] { "a", "c", "b" }, results.Select(r => Text(r, "PackageNodeGuid").Substring(35)));
            Assert.Equal("4", Text(results[1], "ReturnCode"));
        }

        [Fact]
        public void Package_NotificationMessageWithBraces_IsReportedInTheResult()
        {
            // a's return code 2 meets its notification, whose message holds braces.
            string notification = "<Notifications><Notification><NotificationGuid>11111111-1111-1111-1111-111111111111</NotificationGuid>" +
                "<Condition>1</Condition><ConditionValue>2</ConditionValue><Message>Disk {C:} is full</Message></Notification></Notifications>";
            string config = "<ExecutionType>2</ExecutionType><TimeoutInMilliseconds>60000</TimeoutInMilliseconds><Package>" +
                Node('a', 1, "exit 2").Replace("</PackageNode>", notification + "</PackageNode>") + "</Package>";
            int code; string output;
            var results = Run(config, out code, out output).Cast<XmlNode>().ToList();

            Assert.Equal(0, code);
            var r = Assert.Single(results);
            Assert.Equal("2", Text(r, "ReturnCode"));
            Assert.Equal("Disk {C:} is full", r.SelectSingleNode("Notifications/Notification/Message").InnerText);
        }

        [Fact]
        public void Package_ChainedNode_GetsOnlyWhatIsLeftOfThePackageTimeout()
        {
            // The package has 6 s; a takes about 3 s (its 2 s and the runner's second after it), so b, chained
            // on return code 0, has about 3 s left, too few for its 4 s.
            string config = "<ExecutionType>2</ExecutionType><TimeoutInMilliseconds>6000</TimeoutInMilliseconds><Package>" +
                Node('a', 1, "sleep 2") + Node('b', null, "sleep 4; echo late") +
                "</Package><PackageChainItems>" + Chain('a', CheckType.ReturnCodeEquals, "0", ActionType.GoToNode, 'b', 1) + "</PackageChainItems>";
            int code; string output;
            var results = Run(config, out code, out output).Cast<XmlNode>().ToList();

            Assert.Equal(0, code);
            Assert.Equal(new[] { "a", "b" }, results.Select(r => Text(r, "PackageNodeGuid").Substring(35)));
            Assert.Equal("1", Text(results[0], "Status"));
            Assert.Equal("2", Text(results[1], "Status"));
            Assert.Equal("", Text(results[1], "StdOut"));
        }
    }
}
