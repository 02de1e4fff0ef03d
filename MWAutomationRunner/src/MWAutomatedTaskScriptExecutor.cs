/*
 * Runs one command line through cmd.exe with standard output and error captured, and reports how
 * it ended as an MWAutomatedTaskExecutionResult. Execute first calls PrerequisiteCheck, which for
 * PowerShell, PowerShell Core and Python scripts checks for the interpreter on the local machine
 * and swaps the %ApplicationPath% macro for its install path; a failed check returns a SystemError
 * result without starting anything. The process is then started with asynchronous reads whose
 * handlers append to the sb and stdError fields, which Execute resets at the start of each call. A
 * run that outlives the timeout is killed and reported as Timeout without a return code or output.
 */
using System;
using System.Linq;
using System.Text;
using System.Management;
using System.Security.Permissions;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Diagnostics;
using System.Threading;

namespace MWAutomationRunner
{
    public enum MWAutomatedTaskScriptType
    {
        Batch = 0,
        VBScript = 1,
        JScript = 2,
        Powershell = 3,
        Exe = 4,
        MSI = 5,
        bash = 6,
        csh = 7,
        ksh = 8,
        sh = 9,
        AppleScript = 10,
        perl = 11,
        python = 12,
        UXCommand = 13,
        Unknown = 14,
        PowershellCore = 15,
    }

    public class MWAutomatedTaskScriptExecutor
    {
		private bool debug = false;
		private Guid? nodeGuid;
        private string commandLine = null;
        private int timeoutInMilliseconds;
        private StringBuilder sb = null;
        private string stdError = null;
        /// <summary>
        /// Set once the process starts; the timeout path uses it to look the process up again in
        /// order to kill it.
        /// </summary>
        private int? processID;
        private bool enablePowerShell = false;
        private MWAutomatedTaskScriptType scriptType;
        /// <summary>
        /// Replaced with the detected install path only for PowerShell, PowerShell Core and Python
        /// scripts; other script types keep it literally.
        /// </summary>
        private static readonly string AUTOMATIONTASK_APPAPTH_MACRO = "%ApplicationPath%";
        private static readonly int AUTOMATIONTASK_ERROR_DEVICE_POWERSHELL_NOT_INSTALLED = 12;//Powershell not installed
        private static readonly int AUTOMATIONTASK_ERROR_DEVICE_POWERSHELL_EXECUTION_POLICY_NOT_SET_PROPERLLY = 13;//Device PowerShell Execution Policy not setup properlly
        private static readonly int AUTOMATIONTASK_ERROR_DEVICE_POWERSHELLCORE_NOT_INSTALLED = 34;//PowershellCore not installed
        private static readonly int AUTOMATIONTASK_ERROR_DEVICE_PYTHON_NOT_INSTALLED = 28;//Python not installed

        private StringBuilder debugMessage = new StringBuilder();


        public MWAutomatedTaskScriptExecutor(MWAutomatedTaskScriptType scriptType, string commandLine, int timeoutInMilliseconds, bool enablePowerShell, bool debug, Guid? nodeGuid = null)
        {
            this.nodeGuid = nodeGuid;
            this.commandLine = commandLine;
            this.timeoutInMilliseconds = timeoutInMilliseconds;
            this.enablePowerShell = enablePowerShell;
            this.debug = debug;
            this.scriptType = scriptType;
        }    

        /// <summary>
        /// Returns NormalCompletion with end time, exit code and output, Timeout with only start
        /// and end times, or SystemError from PrerequisiteCheck with no times. PackageNodeGuid is
        /// set first so that every outcome names its node.
        /// </summary>
        public MWAutomatedTaskExecutionResult Execute()
        {
            // Reset per call because the output handlers write into these fields rather than into
            // locals.
            this.sb = new StringBuilder();
            this.stdError = string.Empty;

            MWAutomatedTaskExecutionResult result = new MWAutomatedTaskExecutionResult();
            result.PackageNodeGuid = this.nodeGuid;

            //Prerequisite check
            if (!this.PrerequisiteCheck(ref result))
            {
                return result;
            }

            Logger.Log(string.Format("MWAutomatedTaskScriptExecutor(NodeGuid:{2}): Start executing script." +
                "CommandLine:{0}, Timeout: {1} milliseconds ", this.commandLine, this.timeoutInMilliseconds, this.nodeGuid), false);

            using (Process clipProcess = new Process())
            {
                var clipStartInfo = clipProcess.StartInfo;
                // Every script type goes through cmd.exe: /c runs the quoted command line and then
                // exits, /q turns echo off. Example: commandLine powershell -File x.ps1 becomes
                // the arguments /q /c "powershell -File x.ps1".
                clipStartInfo.FileName = "cmd.exe";
                // Redirecting standard output and error requires UseShellExecute to be false.
                clipStartInfo.UseShellExecute = false;
                clipStartInfo.RedirectStandardOutput = true;
                clipStartInfo.RedirectStandardError = true;
                clipStartInfo.CreateNoWindow = true;
                clipStartInfo.Arguments = string.Format(" /q /c \"{0}\"", this.commandLine);
                // Handlers are attached before Start, and BeginErrorReadLine and
                // BeginOutputReadLine come after it, the order Process needs for asynchronous
                // reading.
                clipProcess.OutputDataReceived += NetOutputDataHandler;
                clipProcess.ErrorDataReceived += NetErrorDataHandler;
                clipProcess.Start();
                clipProcess.BeginErrorReadLine();
                clipProcess.BeginOutputReadLine();
                this.processID = clipProcess.Id;
                Logger.Log(string.Format("MWAutomatedTaskScriptExecutor(NodeGuid:{1}):Process {0} is launched.", this.processID.Value, this.nodeGuid), false);

                // Taken after launch and logging, so process start-up is not part of the measured
                // run time.
                result.ActualStartTime = DateTime.UtcNow;

                // Returns false when timeoutInMilliseconds elapses and the process is still
                // running.
                bool bSucceeded = clipProcess.WaitForExit(this.timeoutInMilliseconds);
                if (bSucceeded)
                {
                    // The parameterless WaitForExit also waits for the asynchronous output events
                    // to finish, so sb and stdError are complete before they are read. The
                    // one-second pause falls inside the recorded run time, which the package
                    // executor subtracts from its budget.
                    clipProcess.WaitForExit();
                    Thread.Sleep(1000);
                    result.AcutalEndTime = DateTime.UtcNow;
                    result.ReturnCode = clipProcess.ExitCode;
                    result.StdOut = this.sb.ToString();
                    result.StdErr = this.stdError;
                    result.Status = MWAutomatedTaskExecutionStatus.NormalCompletion;

                    Logger.Log(string.Format("MWAutomatedTaskScriptExecutor(NodeGuid:{0}): Execution completed. StartTime:{1}, EndTime:{2}, ReturnCode:{3}," +
                        "StdOut:{4}, StdErr:{5}, Status:{6}.", this.nodeGuid, result.ActualStartTime.Value.ToString(), result.AcutalEndTime.Value.ToString(),
                        result.ReturnCode.Value, result.StdOut, result.StdErr, result.Status), false);
                }
                else
                {
                    // ReturnCode, StdOut and StdErr stay unset on this path.
                    result.Status = MWAutomatedTaskExecutionStatus.Timeout;
                    result.AcutalEndTime = DateTime.UtcNow;

                    // KillProcess skips a process it can no longer find; an exception from the
                    // kill itself is caught and logged here so the Timeout result is still
                    // returned.
                    try
                    {
                        MWAutomatedTaskExecutionHelper.KillProcess(this.processID.Value);
                        Logger.Log(string.Format("MWAutoamtedTaskScriptExecutor(NodeGuid:{0}): Killed process {1}.", this.nodeGuid, this.processID.Value), false);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(string.Format("MWAutoamtedTaskScriptExecutor(NodeGuid:{0}): Failed to kill process {1}. Error:{2}.",
                            this.nodeGuid, this.processID.Value, ex.ToString()), false);
                    }

                    Logger.Log(string.Format("MWAutoamtedTaskScriptExecutor(NodeGuid:{0}): Execution timeout. StartTime:{1}, EndTime:{2}, Status:{3}.",
                        this.nodeGuid, result.ActualStartTime.Value, result.AcutalEndTime.Value, result.Status), false);
                }
            }

            return result;           
        }
        
        //Check if windows powershell, Powershell Core or python are installed
        private bool PrerequisiteCheck(ref MWAutomatedTaskExecutionResult result)
        {
            // Only these three script types are checked; any other type passes straight through
            // with its command line unchanged.
            if (this.scriptType == MWAutomatedTaskScriptType.Powershell)
            {                
                string installedPS = "";
                if (!Helper.IsPowerShellInstalled("localhost", ref installedPS, null, null))
                {
                    result.SystemErrorCode = AUTOMATIONTASK_ERROR_DEVICE_POWERSHELL_NOT_INSTALLED;
                    result.SystemErrorMessage = "Powershell is not installed.";
                    result.Status = MWAutomatedTaskExecutionStatus.SystemError;
                    return false;
                }
                //Set execution policy
                string errMsg = "";
                // Runs only once PowerShell has been found, and passes on the enablePowerShell
                // flag given to the constructor.
                if (!Helper.FixPSExecutionPolicy("localhost", this.enablePowerShell, ref errMsg, null, null))
                {
                    result.SystemErrorCode = AUTOMATIONTASK_ERROR_DEVICE_POWERSHELL_EXECUTION_POLICY_NOT_SET_PROPERLLY;
                    result.SystemErrorMessage = "Powershell Execution Policy is not setup properly.";
                    result.Status = MWAutomatedTaskExecutionStatus.SystemError;
                    return false;
                }

                if (this.commandLine.Contains(AUTOMATIONTASK_APPAPTH_MACRO))
                {
                    this.commandLine = this.commandLine.Replace(AUTOMATIONTASK_APPAPTH_MACRO, installedPS);
                }

            }
            else if (this.scriptType == MWAutomatedTaskScriptType.PowershellCore)
            {
                //Is powershell core installed?
                string installedPSCore = "";
                if (!Helper.IsPowerShellCoreInstalled("localhost", ref installedPSCore, null, null))
                {
                    result.SystemErrorCode = AUTOMATIONTASK_ERROR_DEVICE_POWERSHELLCORE_NOT_INSTALLED;
                    result.SystemErrorMessage = "Powershell Core is not installed.";
                    result.Status = MWAutomatedTaskExecutionStatus.SystemError;
                    return false;
                }   

                if (this.commandLine.Contains(AUTOMATIONTASK_APPAPTH_MACRO))
                {
                    this.commandLine = this.commandLine.Replace(AUTOMATIONTASK_APPAPTH_MACRO, installedPSCore);
                }
            }

            else if (this.scriptType == MWAutomatedTaskScriptType.python)
            {
                //Is python installed?
                string installedPython = string.Empty;
                if (!Helper.IsPythonInstalled("localhost", ref installedPython, null, null))
                {
                    result.SystemErrorCode = AUTOMATIONTASK_ERROR_DEVICE_PYTHON_NOT_INSTALLED;
                    result.SystemErrorMessage = "Python is not installed.";
                    result.Status = MWAutomatedTaskExecutionStatus.SystemError;
                    return false;
                }

                // Replace without a Contains test gives the same outcome as the branches above,
                // since Replace returns a string without the macro unchanged.
                this.commandLine = this.commandLine.Replace(AUTOMATIONTASK_APPAPTH_MACRO, installedPython);
            }

            return true;
        }


        /// <summary>
        /// Empty lines are dropped and each kept line is preceded by a line break. Example: lines a
        /// and b give NewLine + "a" + NewLine + "b", so StdOut starts with a line break.
        /// </summary>
        protected void NetOutputDataHandler(Object sendingProcess, DataReceivedEventArgs outLine)
        {

            if (!String.IsNullOrEmpty(outLine.Data))
            {
                sb.AppendLine();
                sb.Append(outLine.Data);
            }
 
        }

        /// <summary>
        /// Each non-empty line is appended as a space, NewLine, a space and the line. Example:
        /// after lines a and b the text is " " + NewLine + " a " + NewLine + " b".
        /// </summary>
        protected void NetErrorDataHandler(Object sendingProcess, DataReceivedEventArgs outLine)
        {
            if (!String.IsNullOrEmpty(outLine.Data))
            {
                this.stdError = string.Format("{0} {1} {2}", this.stdError, System.Environment.NewLine, outLine.Data);
            }
        }

    }

}
