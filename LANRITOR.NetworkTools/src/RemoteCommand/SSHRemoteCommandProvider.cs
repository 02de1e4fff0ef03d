using log4net;
using log4net.Repository.Hierarchy;
using LANRITOR.NetworkTools;
using Renci.SshNet;
using Renci.SshNet.Common;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Reflection;
using LANRITOR.NetworkTools.Snmp;

namespace LANRITOR.NetworkTools.RemoteCommand
{
	/// <summary>
	/// This is the helper class to execute the remote command against a target device with SSH.It needs to comply with SSH version 2.
	/// </summary>
	public class SSHRemoteCommandProvider : IRemoteCommandProvider, IProtocolProvider
	{
        #region Private Data Members

        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);        

        #endregion

        #region Private Methods
        /// <summary>
        /// Builds connection settings that try password authentication first and fall back to
        /// keyboard-interactive, both using the same password.
        /// </summary>
        private Renci.SshNet.ConnectionInfo CreateSSHConnection(string targetIPAddress, string userName, string password)
        {
            PasswordAuthenticationMethod passAuthMS = new PasswordAuthenticationMethod(userName, password);
            KeyboardInteractiveAuthenticationMethod keybdAuthMS = new KeyboardInteractiveAuthenticationMethod(userName);
            keybdAuthMS.AuthenticationPrompt += delegate (object sender, Renci.SshNet.Common.AuthenticationPromptEventArgs e)
            {
                foreach (var prompt in e.Prompts)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("CreateSSHConnection: ip : {0}, prompt request: {1}.", targetIPAddress, prompt.Request);  
                    }

                    // Only prompts whose text contains "Password" (any case) get an answer. Other
                    // prompts are left without a response, so a server that asks anything else
                    // fails authentication.
                    if (prompt.Request.IndexOf("Password", StringComparison.InvariantCultureIgnoreCase) != -1)
                    {
                        prompt.Response = password;
                    }
                }
            };

            /* An SSH server by default may support both password authentication and keyboard-interactive authentication.
             * When an SSH server support only password authentication on SSH-UASERAUTH but does support keyboard-interactive on SSH-UASERAUTH_INFO_RESPONSE,
             * the PasswordAuthenticationMethod is selected by default. The server may return "keyboard-interactive" as a failure respond indicating the password
             * authentication is needed. The application will throw a SSH authentication exception.
             * So we add the KeyboardInteractiveAuthenticationMethod as a secondary choice for a SSH server supporting keyboard-interactive authentication.
             */
            Renci.SshNet.ConnectionInfo connectionInfo = new Renci.SshNet.ConnectionInfo(targetIPAddress, userName, passAuthMS, keybdAuthMS);
            return connectionInfo;
        }

        /// <summary>
        /// Wraps a value in single quotes so the remote shell treats it as one literal argument.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string QuoteShellArgument(string value)
        {
            // Each embedded single quote becomes '\'' (close quote, escaped quote, reopen), so a
            // value such as a'b becomes 'a'\''b'. A null value becomes ''.
            return "'" + (value ?? string.Empty).Replace("'", "'\\''") + "'";
        }
        #endregion

        #region Public Methods
        /// <summary>
		/// Test to make sure if the remote command can be executed.
		/// </summary>
		/// <param name="targetIPAddress"></param>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		public void TestRemoteCommandExecution(string targetIPAddress, string userName, string password)
        {
			SshClient client = null;

            // Connection settings are built outside the try block, so an exception raised here
            // reaches the caller unwrapped.
            Renci.SshNet.ConnectionInfo connInfo = CreateSSHConnection(targetIPAddress, userName, password);

			try
			{
				if (logger.IsDebugEnabled)
				{
					logger.DebugFormat("TestRemoteCommandExecution connecting to target: {0}.", targetIPAddress);
				}

				client = new SshClient(connInfo);

				// Connecting is the whole test. No command is run, and success just means
				// authentication passed.
				client.Connect();
			}
			catch (SshAuthenticationException ex)
			{
				if (logger.IsDebugEnabled)
				{
					logger.DebugFormat("TestRemoteCommandExecution: TargetIP = {0}, UserName = {1}. Invalid user name or password. Error:{2}.", targetIPAddress, userName, ex.ToString());
				}

				throw new RemoteCommandAuthenticationFailException(targetIPAddress, userName, string.Format("Failed to connect to {0}. Incorrect user name or password.", targetIPAddress));
			}
			catch (Exception ex)
			{
				if (logger.IsDebugEnabled)
				{
					logger.DebugFormat("TestRemoteCommandExecution: TargetIP = {0}, UserName = {1}, Exception = {2}. SSHConnection to target is refused.", targetIPAddress, userName, ex.ToString());
				}

				// Any failure other than authentication, including DNS or timeout errors, is
				// reported as a rejected connection.
				throw new RemoteCommandConnectionRejectException(targetIPAddress, userName, string.Format("SSH Connection to {0} is refused.", targetIPAddress));
			}
			finally
			{
				if (client != null)
				{
					client.Disconnect();
					client.Dispose();

					if (logger.IsDebugEnabled)
					{
						logger.DebugFormat("TestRemoteCommandExecution disconnected from target: {0}.", targetIPAddress);
					}
				}
			}
		}

		/// <summary>
		/// This method works similar to the SCP protocol whereas there is no API support for SCP in SshNET library
		/// </summary>
		/// <param name="targetIPAddress"></param>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		/// <param name="src"></param>
		/// <param name="dst"></param>
		public void TransferFile(string targetIPAddress, string userName, string password, string src, string dst)
		{
			SftpClient client = null;
			try
			{
				client = new SftpClient(CreateSSHConnection(targetIPAddress, userName, password));

				client.Connect();

				// Change the current directory first
				client.ChangeDirectory(dst.LastIndexOf('/') == 0 ? "/" : dst.Remove(dst.LastIndexOf('/')));

				using (var fs = File.OpenRead(src))
				{
					// overwrite the file
					client.UploadFile(fs, dst.Substring(dst.LastIndexOf('/')+1), true);
				}
			}
			catch (SshAuthenticationException)
			{
				if (logger.IsDebugEnabled)
				{
					logger.DebugFormat("Failed to connect to {0}. Invalid user name({1}) or password.", targetIPAddress, userName);
				}
				
				throw new RemoteCommandAuthenticationFailException(targetIPAddress, userName, string.Format("Failed to connect to {0}. Incorrect user name({1}) or password.", targetIPAddress, userName));
			}
			catch (SshConnectionException ex)
			{
				string strMsg = string.Format("Failed to copy file({0}) to the target device {1}. SSH connection is rejected. Error:{2}",
																										 src,
																										 targetIPAddress,
																										 ex.ToString());
				if (logger.IsDebugEnabled)
				{
					logger.DebugFormat("TransferFile: {0}.", strMsg);
				}

				throw new RemoteCommandConnectionRejectException(targetIPAddress, userName, strMsg);
			}
			catch (Exception ex)
			{
				string strMsg = string.Format("Failed to copy file({0}) to the target device {1}. Error:{2}", src, targetIPAddress, ex.ToString());

				if (logger.IsDebugEnabled)
				{
					logger.DebugFormat("TransferFile: {0}.", strMsg);
				}

				throw new RemoteCommandGenericException(targetIPAddress, strMsg);
			}
			finally
			{
				if (client != null)
				{
					client.Disconnect();
					client.Dispose();
				}
			}
		}

		/// <summary>
		/// Check if the specified directory exists
		/// </summary>
		/// <param name="targetIPAddress"></param>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		/// <param name="dirPath"></param>
		/// <returns></returns>
		public bool DoesDirectoryExist(string targetIPAddress, string userName, string password, string dirPath)
		{
			bool bRet = false;

			// dirPath must contain a '/', or Substring on the next line throws. For "/tmp/logs",
			// the name is "logs" and the parent is "/tmp". For "/logs", the parent comes out empty
			// and is replaced by "/".
			var dirName = dirPath.Remove(0, dirPath.LastIndexOf('/') + 1);
			var dirParent = dirPath.Substring(0, dirPath.LastIndexOf('/'));
			if (dirParent.Length == 0)
			{
				dirParent = "/";
			}

			// test -d succeeds only for an existing directory, and echo then prints a marker.
			var strCommand = string.Format("test -d {0} && echo 1", QuoteShellArgument(dirPath));
			string stdoutMsg;
			string stderrMsg;
			int retCode;
			ExecuteQuickCommand(targetIPAddress, userName, password, strCommand, out stdoutMsg, out stderrMsg, out retCode);
			// The exit status is 0 only when the directory exists. The stdout check also guards
			// against an empty result.
			if (retCode == 0 && !string.IsNullOrEmpty(stdoutMsg))
			{
				bRet = true;
			}

			return bRet;
		}

		/// <summary>
		/// Create a specific directory
		/// </summary>
		/// <param name="targetIPAddress"></param>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		/// <param name="dirPath"></param>
		/// <param name="stdError"></param>
		/// <returns></returns>
		public bool CreateDirectory(string targetIPAddress, string userName, string password, string dirPath, out string stdError)
		{
			var strCommand = string.Format("mkdir {0}", QuoteShellArgument(dirPath));
			string strStdoutMsg;
			int retCode;
			ExecuteQuickCommand(targetIPAddress, userName, password, strCommand, out strStdoutMsg, out stdError, out retCode);

			// Success is judged only by exit status. stdError carries the remote stderr for the
			// caller to inspect.
			return (retCode == 0);
		}

		/// <summary>
		/// Delete the specific directory.
		/// </summary>
		/// <param name="targetIPAddress"></param>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		/// <param name="dirPath"></param>
		/// <param name="bRecursive">Default is false, empty directory only.</param>
		/// <param name="stdError"></param>
		/// <returns></returns>
		public bool DeleteDirectory(string targetIPAddress, string userName, string password, string dirPath, bool bRecursive, out string stdError)
		{
			string strStdoutMsg;
			int retCode;

			string strCommand;
			if(bRecursive)
			{
				// -f suppresses errors for a missing path, so a recursive delete of a path that
				// does not exist still returns true.
				strCommand = string.Format("rm -rf {0}", QuoteShellArgument(dirPath));
			}
			else
			{
				strCommand = string.Format("rmdir {0}", QuoteShellArgument(dirPath));
			}
			
			ExecuteQuickCommand(targetIPAddress, userName, password, strCommand, out strStdoutMsg, out stdError, out retCode);
			
			return (retCode == 0);
		}

		/// <summary>
		/// Execute a specific shell command within certain timespan
		/// </summary>
		/// <param name="targetIPAddress"></param>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		/// <param name="command"></param>
		/// <param name="commandTimeout"></param>
		/// <param name="stdOut"></param>
		/// <param name="stdErr"></param>
		/// <param name="retCode"></param>
        public void ExecuteCommand(string targetIPAddress, string userName, string password, string command,
										TimeSpan commandTimeout, out string stdOut, out string stdErr, out int retCode)
		{
			// These defaults are what a caller would see if an exception were swallowed. Every
			// failure here is rethrown, though, so retCode -1 never reaches a caller.
			stdOut = string.Empty;
			stdErr = string.Empty;
			retCode = -1;

			SshClient client = null;
            Renci.SshNet.ConnectionInfo connInfo = CreateSSHConnection(targetIPAddress, userName, password);

			try
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug("ExecuteCommand: targetIPAddress("+targetIPAddress +") command("+command+") commandTimeout("+commandTimeout.ToString()+").");
				}
				client = new SshClient(connInfo);

				client.Connect();

				using (SshCommand sshCmd = client.CreateCommand(command))
				{
				// TimeSpan.Zero means the command's default timeout is kept rather than set to
				// zero.
				if (commandTimeout != TimeSpan.Zero)
				{
					sshCmd.CommandTimeout = commandTimeout;
				}
				sshCmd.Execute();
				// The exit status is read only after Execute returns. A non-zero status is not
				// treated as an error and is simply passed back.
				retCode = sshCmd.ExitStatus;
				stdOut = sshCmd.Result;
				stdErr = sshCmd.Error;
				}
 
			}
			catch (SshAuthenticationException)
			{
				string strMsg = string.Format("Failed to connect to {0}. Invalid user name({1}) or password.", targetIPAddress, userName);

				if (logger.IsDebugEnabled)
				{
					logger.DebugFormat("ExecuteCommand: {0}.", strMsg);
				}

				throw new RemoteCommandAuthenticationFailException(targetIPAddress, userName, strMsg);
			}
			catch (SshConnectionException ex)
			{
				string strMsg = string.Format("SSH Connection to {0} is rejected by peer. UserName:{1}. Error:{2}.", targetIPAddress, userName, ex.ToString());
				if (logger.IsDebugEnabled)
				{
					logger.DebugFormat("ExecuteCommand: {0}.", strMsg);
				}

				// Unlike TestRemoteCommandExecution, a rejected connection here is reported as a
				// generic exception.
				throw new RemoteCommandGenericException(targetIPAddress, strMsg);
			}
			catch (Exception ex)
			{
				string strMsg = string.Format("Failed to execute command in {0}, Command: {1}, Error:{2}.", targetIPAddress, command, ex.ToString());

				if (logger.IsDebugEnabled)
				{
					logger.DebugFormat("ExecuteCommand: {0}.", strMsg);
				}

				throw new RemoteCommandGenericException(targetIPAddress, strMsg);
			}
			finally
			{
				if (client != null)
				{
					client.Disconnect();
					client.Dispose();
					if (logger.IsDebugEnabled)
					{
						logger.DebugFormat("ExecuteCommand disconnected from target: {0}.", targetIPAddress);
					}
				}
			}
		}

		/// <summary>
		/// Execute a specific shell command
		/// </summary>
		/// <param name="targetIPAddress"></param>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		/// <param name="command"></param>
		/// <param name="stdOut"></param>
		/// <param name="stdErr"></param>
		/// <param name="retCode"></param>
        public void ExecuteCommand(string targetIPAddress, string userName, string password, string command, out string stdOut, out string stdErr, out int retCode)
		{
			// Runs with no explicit timeout. See the TimeSpan.Zero check in the overload above.
			ExecuteCommand(targetIPAddress, userName, password, command, TimeSpan.Zero, out stdOut, out stdErr, out retCode);
		}

		/// <summary>
		/// Execute a quick shell command. The command should finish its execution in seconds.
		/// Timeout is 30 seconds
		/// </summary>
		/// <param name="targetIPAddress"></param>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		/// <param name="command"></param>
		/// <param name="stdOut"></param>
		/// <param name="stdErr"></param>
		/// <param name="retCode"></param>
        public void ExecuteQuickCommand(string targetIPAddress, string userName, string password, string command, out string stdOut, out string stdErr, out int retCode)
		{
			ExecuteCommand(targetIPAddress, userName, password, command, TimeSpan.FromSeconds(30), out stdOut, out stdErr, out retCode);
		}

		/// <summary>
		/// Execute a slow shell command. The command will finish its execution in minutes
		/// Timeout is 300 seconds
		/// </summary>
		/// <param name="targetIPAddress"></param>
		/// <param name="userName"></param>
		/// <param name="password"></param>
		/// <param name="command"></param>
		/// <param name="stdOut"></param>
		/// <param name="stdErr"></param>
		/// <param name="retCode"></param>
        public void ExecuteSlowCommand(string targetIPAddress, string userName, string password, string command, out string stdOut, out string stdErr, out int retCode)
		{
			ExecuteCommand(targetIPAddress, userName, password, command, TimeSpan.FromSeconds(300), out stdOut, out stdErr, out retCode);
		}
        #endregion
    }
}
