using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace LANRITOR.Tests.Tools
{
    public class OlbConnectorTests
    {
        readonly string dir = ProgramRunner.NewDir();
        readonly Dictionary<string, string> env = new Dictionary<string, string>();
        string Agent { get { return Path.Combine(dir, "agent"); } }
        string Data { get { return Path.Combine(dir, "data"); } }

        public OlbConnectorTests()
        {
            env["OLB_AGENT_DIR"] = Agent;
            Directory.CreateDirectory(Agent);
            Directory.CreateDirectory(Path.Combine(Data, "sub"));
            File.WriteAllText(Path.Combine(Agent, "settings.xml"),
                "<AgentSettings><Login>ops@site</Login><Password>pw</Password><BackupSet><string>" + Data + "</string></BackupSet></AgentSettings>");
            File.WriteAllText(Path.Combine(Data, "a.txt"), "first");
            File.WriteAllText(Path.Combine(Data, "sub", "b.txt"), "second");
        }

        int Run(string stdin, out string output, params string[] args)
        {
            return ToolRunner.Run("OlbConnector.exe", env, stdin, out output, args);
        }

        string Restored(string restoreDir, string file)
        {
            return File.ReadAllText(Path.Combine(restoreDir, Path.GetFullPath(Data).TrimStart('/'), file));
        }

        [Fact]
        public void Backup_ThenRestoreFromStdin_BringsTheFilesBack()
        {
            string output;
            Assert.Equal(0, Run("", out output, "backup", "ops@site", "pw", "task-7"));
            string restore = Path.Combine(dir, "restore");
            Assert.Equal(0, Run("5\nrestore\nops@site\npw\ntask-7\n" + restore + "\n", out output));

            Assert.Contains("GetRecoveryItems returned 2 file(s).", output);
            Assert.Equal("first", Restored(restore, "a.txt"));
            Assert.Equal("second", Restored(restore, Path.Combine("sub", "b.txt")));
        }

        [Fact]
        public void Restore_OverwritesExistingFiles_UnlessTheSixthParameterSaysOtherwise()
        {
            string output, restore = Path.Combine(dir, "restore");
            Assert.Equal(0, Run("", out output, "backup", "ops@site", "pw", "t"));
            string target = Path.Combine(restore, Path.GetFullPath(Data).TrimStart('/'), "a.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(target));

            File.WriteAllText(target, "local");
            Assert.Equal(0, Run("", out output, "restore", "ops@site", "pw", "t", restore, "SKIP"));
            Assert.Equal("local", File.ReadAllText(target));

            Assert.Equal(0, Run("", out output, "restore", "ops@site", "pw", "t", restore, "OVERRIDE"));
            Assert.Equal("first", File.ReadAllText(target));
        }

        [Fact]
        public void PauseAndCancel_FromOtherProcesses_StopARunningBackup()
        {
            for (int i = 0; i < 3000; i++)
                File.WriteAllText(Path.Combine(Data, "f" + i), i.ToString());
            string storage = Path.Combine(Agent, "Storage"), output;
            var backup = ToolRunner.Start("OlbConnector.exe", env, "", "backup", "ops@site", "pw", "t");
            try
            {
                for (int i = 0; i < 600 && (!Directory.Exists(storage) || !Directory.EnumerateFiles(storage, "*", SearchOption.AllDirectories).Any()); i++)
                    Thread.Sleep(50);

                Assert.Equal(0, Run("", out output, "pause", "ops@site", "pw"));
                int paused = Directory.GetFiles(storage, "*", SearchOption.AllDirectories).Length;
                Thread.Sleep(1000);
                Assert.Equal(paused, Directory.GetFiles(storage, "*", SearchOption.AllDirectories).Length);

                Assert.Equal(0, Run("", out output, "cancel", "ops@site", "pw"));
            }
            catch
            {
                if (!backup.HasExited) backup.Kill();
                throw;
            }
            Assert.Equal(0, ToolRunner.Finish(backup, out output));
            Assert.Equal("Cancelled", File.ReadAllText(Path.Combine(Agent, "backup.state")));
            Assert.True(Directory.GetFiles(storage, "*", SearchOption.AllDirectories).Length < 3002);
        }

        [Fact]
        public void Proxy_IsStoredInTheAgent()
        {
            string output;
            Assert.Equal(0, Run("", out output, "proxy", "ops@site", "pw", "1", "127.0.0.1", "3128", "pu", "ppw"));
            string settings = File.ReadAllText(Path.Combine(Agent, "settings.xml"));
            Assert.Contains("<ProxyEnable>true</ProxyEnable>", settings);
            Assert.Contains("<Address>127.0.0.1</Address>", settings);
            Assert.Contains("<Port>3128</Port>", settings);
        }

        [Fact]
        public void Failures_PrintTheExceptionChainAsJson_AndExitWith0x80000029()
        {
            string output;
            int code = Run("", out output, "backup", "ops@site", "wrong", "t");
            Assert.Equal(0x29, code & 0xFF);
            Assert.StartsWith("[ {\"type\": \"System.Security.Authentication.AuthenticationException\"", output);
            Assert.False(Directory.Exists(Path.Combine(Agent, "Storage")));

            code = Run("", out output, "backup", "ops@site");
            Assert.Equal(0x29, code & 0xFF);
            Assert.Contains("ArgumentOutOfRangeException", output);
        }
    }
}
