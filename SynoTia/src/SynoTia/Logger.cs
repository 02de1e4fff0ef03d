/*
 * Writes log lines to standard output, each prefixed with the machine name, the local time to
 * seven fractional second digits, the process id and the managed thread id, followed by the level
 * and the message; Info, Error and Warn differ only in the level text.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace SynoTia
{
    internal class Logger
    {
        private static void PrintMessage(string logLevel, string message)
        {
            var currentDateTime = DateTime.Now;
            var currentProcess = Process.GetCurrentProcess();
            Console.WriteLine($"{Environment.MachineName}: {currentDateTime.ToString("yyyy-MM-dd HH:mm:ss.fffffff")} [{currentProcess.Id}] [{Thread.CurrentThread.ManagedThreadId}] {logLevel} {message}");
        }

        public static void Info(string message)
        {
            PrintMessage("INFO", message);
        }

        public static void Error(string message)
        {
            PrintMessage("ERROR", message);
        }

        public static void Warn(string message)
        {
            PrintMessage("WARN", message);
        }
    }
}
