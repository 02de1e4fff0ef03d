using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using LANRITOR.NetworkTools;
using LANRITOR.NetworkTools.RemoteCommand;
using Xunit;

namespace LANRITOR.Tests.NetworkTools
{
    /// <summary>
    /// Starts OpenSSH's sshd on 127.0.0.1:22 (root, openssh-server) for the SSH provider's jobs.
    /// The account lanritorssh / Lanr1tor-ssh must exist (.ci/run creates it).
    /// </summary>
    public sealed class LocalSshServer : IDisposable
    {
        public const string User = "lanritorssh";
        public const string Password = "Lanr1tor-ssh";
        private readonly string dir = Path.Combine(Path.GetTempPath(), "lanritor-sshd-" + Guid.NewGuid().ToString("N"));
        private readonly Process sshd;

        public LocalSshServer()
        {
            Directory.CreateDirectory(dir);
            Directory.CreateDirectory("/run/sshd");
            string key = Path.Combine(dir, "host_key");
            Process.Start("ssh-keygen", "-q -t ed25519 -N \"\" -f " + key).WaitForExit();
            string config = Path.Combine(dir, "sshd_config");
            File.WriteAllText(config, "ListenAddress 127.0.0.1\nPort 22\nHostKey " + key + "\nPasswordAuthentication yes\n" +
                "KbdInteractiveAuthentication no\nUsePAM yes\nPidFile none\nSubsystem sftp internal-sftp\n");
            sshd = Process.Start(new ProcessStartInfo("/usr/sbin/sshd", "-D -e -f " + config) { UseShellExecute = false, RedirectStandardError = true });
            for (int i = 0; i < 50; i++)
            {
                try { using (new TcpClient("127.0.0.1", 22)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new InvalidOperationException("sshd did not start: " + sshd.StandardError.ReadToEnd());
        }

        public void Dispose()
        {
            sshd.Kill();
            sshd.WaitForExit();
            Directory.Delete(dir, true);
        }
    }

    public class SshJobTests : IClassFixture<LocalSshServer>
    {
        private const string Host = "127.0.0.1";
        private readonly IRemoteCommandProvider ssh;

        public SshJobTests()
        {
            ProtocolProviderFactoryRepository.CurrentRepository.AddFactory(typeof(IRemoteCommandProvider), new RemoteCommandProviderFactory());
            ssh = ProtocolProviderFactoryRepository.CurrentRepository.CreateProvider<IRemoteCommandProvider>();
        }

        [Fact]
        public void Ssh_CreatesDirectory_TransfersFile_RunsCommands_AndCleansUp()
        {
            string user = LocalSshServer.User, password = LocalSshServer.Password;
            string dir = "/tmp/lanritor-ssh-" + Guid.NewGuid().ToString("N");
            string local = Path.GetTempFileName();
            File.WriteAllText(local, "payload 42");
            string stdOut, stdErr;
            int retCode;

            ssh.TestRemoteCommandExecution(Host, user, password);
            Assert.False(ssh.DoesDirectoryExist(Host, user, password, dir));
            Assert.True(ssh.CreateDirectory(Host, user, password, dir, out stdErr));
            Assert.True(ssh.DoesDirectoryExist(Host, user, password, dir));

            ssh.TransferFile(Host, user, password, local, dir + "/payload.txt");
            ssh.ExecuteQuickCommand(Host, user, password, "cat " + dir + "/payload.txt; whoami", out stdOut, out stdErr, out retCode);
            Assert.Equal(0, retCode);
            Assert.Equal("payload 42" + user + "\n", stdOut);

            ssh.ExecuteCommand(Host, user, password, "echo failing >&2; exit 3", out stdOut, out stdErr, out retCode);
            Assert.Equal(3, retCode);
            Assert.Equal("failing\n", stdErr);

            Assert.False(ssh.DeleteDirectory(Host, user, password, dir, false, out stdErr));
            Assert.NotEmpty(stdErr);
            Assert.True(ssh.DeleteDirectory(Host, user, password, dir, true, out stdErr));
            Assert.False(ssh.DoesDirectoryExist(Host, user, password, dir));
            File.Delete(local);
        }

        [Fact]
        public void Ssh_FilePath_IsNotAnExistingDirectory()
        {
            Assert.False(ssh.DoesDirectoryExist(Host, LocalSshServer.User, LocalSshServer.Password, "/etc/passwd"));
        }

        [Fact]
        public void Ssh_WrongPassword_IsAnAuthenticationFailure()
        {
            Assert.Throws<RemoteCommandAuthenticationFailException>(() => ssh.TestRemoteCommandExecution(Host, LocalSshServer.User, "wrong"));
        }
    }
}
