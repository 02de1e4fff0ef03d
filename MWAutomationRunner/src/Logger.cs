/*
 * Writes timestamped log lines to a file whose path comes from a registry value under
 * HKEY_LOCAL_MACHINE, and echoes them to the console when debugging is on. The path is resolved
 * when the class is first used, so later registry changes go unseen; an empty path turns file
 * logging off. Failures in the registry lookup or file write are swallowed.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Management;
using System.IO;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;

namespace MWAutomationRunner
{
    public class Logger
    {
        public static bool IsDebugEnabled = false;
        /// <summary>
        /// Set once by static initialization; assigning a new value redirects later Log calls.
        /// </summary>
        public static string LogFileName = GetLogFileName();

        public static string GetLogFileName()
        {
            string logFileName = string.Empty;
            try
            {
                string agentExecutionPathRegKey = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager";
                RegistryKey agentPath = Registry.LocalMachine.OpenSubKey(agentExecutionPathRegKey);
                if (agentPath != null)
                {
                    // A non-string value makes the `as` cast yield null, which Log treats like an
                    // empty path.
                    var agentPathRes = agentPath.GetValue("MWAutomationRunnerLogFile");
                    if (agentPathRes != null)
                        logFileName = agentPathRes as string;
                }
            }
            catch (Exception)
            {
            }
            return logFileName;
        }
        public static void Log(string message, bool logFileOnly = false)
        {
            // Console output needs both debug mode and logFileOnly false; the file write below
            // happens either way.
            if (!logFileOnly && IsDebugEnabled)
            {
                Console.WriteLine(message);
            }
            try
            {
                string logFileName = LogFileName;
                if (!string.IsNullOrEmpty(logFileName))
                {
                    // The file is opened and closed on each call, so no handle stays open between
                    // messages; AppendText creates the file if it is absent.
                    using (StreamWriter w = File.AppendText(logFileName))
                    {
                        w.WriteLine(string.Format("{0}(ProcessID:{1}, ThreadID:{2}):    {3}", DateTime.Now.ToString(), Process.GetCurrentProcess().Id, Thread.CurrentThread.ManagedThreadId, message));
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
