// Stand-in for Windows' command interpreter cmd.exe (a host program, not rebuilt here).
// Supports the one form the project uses: cmd.exe [/q] /c "<command line>". The command line runs
// with /bin/sh -c, sharing this process's standard input, output and error; the exit code is the
// command's. Under Mono, a program that starts "cmd.exe" finds this managed cmd.exe in its working
// folder or on PATH and Mono runs it.
using System;
using System.Diagnostics;

namespace CmdExe
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int c = Array.FindIndex(args, a => string.Equals(a, "/c", StringComparison.OrdinalIgnoreCase));
            if (c < 0)
            {
                Console.Error.WriteLine("cmd.exe stand-in: only /c <command line> is supported.");
                return 1;
            }
            string commandLine = string.Join(" ", args, c + 1, args.Length - c - 1);
            if (commandLine.Length > 1 && commandLine.StartsWith("\"") && commandLine.EndsWith("\""))
                commandLine = commandLine.Substring(1, commandLine.Length - 2);

            var psi = new ProcessStartInfo("/bin/sh") { UseShellExecute = false };
            psi.Arguments = "-c '" + commandLine.Replace("'", "'\\''") + "'";
            using (Process shell = Process.Start(psi))
            {
                shell.WaitForExit();
                return shell.ExitCode;
            }
        }
    }
}
