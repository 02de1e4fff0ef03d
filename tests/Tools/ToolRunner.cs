using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace LANRITOR.Tests.Tools
{
    /// <summary>Starts a built program as its own process, as ProgramRunner does, with its own environment and standard input.</summary>
    internal static class ToolRunner
    {
        public static Process Start(string exeName, IDictionary<string, string> env, string stdin, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName);
            bool mono = Type.GetType("Mono.Runtime") != null;
            var psi = new ProcessStartInfo(mono ? "mono" : exe)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            string quoted = string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\""));
            psi.Arguments = mono ? "\"" + exe + "\" " + quoted : quoted;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            foreach (var e in env)
                psi.EnvironmentVariables[e.Key] = e.Value;
            var p = Process.Start(psi);
            p.StandardInput.Write(stdin ?? "");
            p.StandardInput.Close();
            return p;
        }

        public static int Finish(Process p, out string output)
        {
            using (p)
            {
                var err = p.StandardError.ReadToEndAsync();
                output = p.StandardOutput.ReadToEnd() + err.Result;
                if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(); }
                return p.ExitCode;
            }
        }

        public static int Run(string exeName, IDictionary<string, string> env, string stdin, out string output, params string[] args)
        {
            return Finish(Start(exeName, env, stdin, args), out output);
        }
    }
}
