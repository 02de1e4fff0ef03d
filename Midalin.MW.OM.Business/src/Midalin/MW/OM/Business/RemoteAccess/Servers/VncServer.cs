/*
 * Installs and removes an UltraVNC server on a remote device by running VBScript files through the
 * script runner's RemCom path. The constructor finds the VNC source folder beside the executing
 * assembly and stops early if it is missing. InstallApplication sends every file in that folder
 * along with InstallVNC.vbs and passes the encrypted password and host port as parameters.
 * UnInstallApplication runs UnInstallVNC.vbs with no extra files. Both treat a run as successful
 * only when the runner returns true, the exit code is exactly 0 and standard error is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANRITOR.RemoteAccess.Common;
using System.Runtime.InteropServices;
using log4net;
using System.Reflection;
using Midalin.MW.OM.Business.RemoteAccess.RemoteAssistance;
using System.IO;
using System.Management;
using Midalin.MW.SCInterface.RmmAgent;
using LANRITOR.Common;
using Midalin.MW.OM.Business.RemoteAccess;

namespace Midalin.MW.OM.Business.RemoteAccess.Servers
{
    /// <summary>
    /// Installs and removes an UltraVNC server on a remote device.
    /// </summary>
    public class VncServer:PushedApplication
    {
        #region Private data
        /// <summary>
        /// The folder holding the VNC files and scripts to be copied to the device.
        /// </summary>
        private string sourceFolderPath;

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion
        #region externals for password encoding

        /// <summary>
        /// GetEncryptedPassword passes this routine an ANSI copy of the password and an 8-byte
        /// unmanaged buffer, then reads those 8 bytes back.
        /// </summary>
        [DllImport("VncEncrypt.dll", EntryPoint = "vncEncryptPasswd")]
        public static extern int vncEncryptPasswd(IntPtr passwd, IntPtr encryptedPasswd);

        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="VncServer"/> class.
        /// </summary>
        /// <param name="request"></param>
        public VncServer(ConnectionRequest request)
            : base(request, "MWUltraVnc")
        {
            
            // The folder is resolved beside the executing assembly, so the VNC files must be
            // deployed next to this assembly.
            sourceFolderPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), this.SourceFolderName);
            if (!Directory.Exists(sourceFolderPath))
            {
                // Throwing here means no VncServer exists, and no install can be tried, when the
                // files are absent.
                throw new DirectoryNotFoundException(string.Format(Midalin.MW.OM.Business.Properties.Resources.ApplicationSourceFolderMissingFormat, sourceFolderPath));
            }
            
        }


        #endregion

        /// <summary>
        /// Returns true only on full success. For example, exit code 0 with any text on standard
        /// error still counts as a failure.
        /// </summary>
        protected override bool InstallApplication()
        {
            bool result = false;

            // prepare the VNC files to be copied on the device
            List<string> filesToBeCopied = new List<string>();

            // Only top-level files are collected; anything in subfolders of the source folder is
            // not sent to the device.
            foreach (string filePath in Directory.GetFiles(sourceFolderPath))
            {
                filesToBeCopied.Add(filePath);
            }

            // run the VNC install script from the source folder
            string installerPath = Path.Combine(sourceFolderPath, "InstallVNC.vbs");
            int? returnCode = null;
            string stdError = null;
            string stdOut = null;
            string executedScript = null;
            // The parameters are space-separated, with the encrypted password first and the port
            // second, which is the order the install script receives them in.
            string scriptParameters = string.Format("{0} {1}", GetEncryptedPassword(), Request.HostPort);
            Midalin.MW.SCInterface.RmmAgent.Automation.AutomationTaskError scriptingError = Midalin.MW.SCInterface.RmmAgent.Automation.AutomationTaskError.Undetermined;
            bool scriptStatus = ScriptRunnerManager.Instance.ScriptRunner.RunScriptViaRemCom(request.DeviceGuid, request.HostIP, installerPath,
                filesToBeCopied, scriptParameters, false, (int)TimeSpan.FromSeconds(30.0).TotalMilliseconds, out returnCode, out stdError,
                out stdOut, out executedScript, out scriptingError);

            // A null return code also counts as a failure, because the test requires a code that
            // is present and equal to 0.
            if (scriptStatus == false || !(returnCode.HasValue && returnCode.Value == 0) || !string.IsNullOrEmpty(stdError))
            {
                result = false;


                // log the failure 
                logger.ErrorFormat("Failed to execute UltraVNC script: {0} on device {1}. Return Code: {2}. \r\nTask Error: {3} \r\nStd Error: {4} \r\nStd Out: {5}",
                                   installerPath, request.HostIP, returnCode.HasValue ? returnCode.Value.ToString() : string.Empty, scriptingError, stdError, stdOut);
                // A duplicate-settings error is reported through the app-stopped event with a
                // license-duplication reason, and the method returns false. Any other failure
                // throws, with the executed script text as the message.
                if (scriptingError == Midalin.MW.SCInterface.RmmAgent.Automation.AutomationTaskError.MW4RemoteAccessFailedDuplicateSettings)
                {
                    // Duplicate settings
                    SessionEventArgs error = new SessionEventArgs(request.SessionGuid, ConnectionStatus.Failed, TerminationReason.APPLICATION_LICENSE_DUPLICATION, executedScript);
                    FireAppStoppedEvent(error);
                }
                else
                {
                    throw new Exception(executedScript);
                }
            }
            else
            {
                result = true;
            }

            return result;

        }

        /// <summary>
        /// Uses the same success test as the install but only logs a failure and never throws, so
        /// the caller is not told when removal fails.
        /// </summary>
        protected override void UnInstallApplication()
        {
            string uninstallerPath = Path.Combine(sourceFolderPath, "UnInstallVNC.vbs");
            int? returnCode = null;
            string stdError = null;
            string stdOut = null;
            string executedScript = null;
            Midalin.MW.SCInterface.RmmAgent.Automation.AutomationTaskError scriptingError = Midalin.MW.SCInterface.RmmAgent.Automation.AutomationTaskError.Undetermined;
            bool scriptStatus = ScriptRunnerManager.Instance.ScriptRunner.RunScriptViaRemCom(request.DeviceGuid, request.HostIP, uninstallerPath,
                new List<string>(), string.Empty, false, (int)TimeSpan.FromSeconds(30.0).TotalMilliseconds, out returnCode, out stdError,
                out stdOut, out executedScript, out scriptingError);

            if (scriptStatus == false || !(returnCode.HasValue && returnCode.Value == 0) || !string.IsNullOrEmpty(stdError))
            {
                // log the failure
                logger.ErrorFormat("Failed to execute UltraVNC script: {0} on device {1}. Return Code: {2}. \r\nTask Error: {3} \r\nStd Error: {4} \r\nStd Out: {5}",
                                   uninstallerPath, request.HostIP, returnCode.HasValue ? returnCode.Value.ToString() : string.Empty, scriptingError, stdError, stdOut);
            }
        }

        private string GetEncryptedPassword()
        {
            // Takes everything after the first "/p:" marker in CustomParameters, trimmed, up to
            // the end of the string.
            int index = CustomParameters.IndexOf("/p:");
            string fullpwd = CustomParameters.Substring(index + 3).Trim();
            IntPtr inBuff = Marshal.StringToHGlobalAnsi(fullpwd);
            IntPtr outBuff = Marshal.AllocHGlobal(8);
            vncEncryptPasswd(inBuff, outBuff);
            byte[] byteset = new byte[8];
            Marshal.Copy(outBuff, byteset, 0, 8);
            // Both unmanaged buffers are freed only after the encrypted bytes have been copied
            // into managed memory.
            Marshal.FreeHGlobal(outBuff);
            Marshal.FreeHGlobal(inBuff);
            string outpwd = string.Empty;
            // Each byte becomes two uppercase hex digits, so the 8 bytes give 16 characters, and
            // the fixed "11" suffix brings the result to 18.
            foreach (byte b in byteset)
            {
                outpwd += b.ToString("X2");
            }
            outpwd += "11";
            return outpwd;
        }
    }
}
