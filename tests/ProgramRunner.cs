using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace LANRITOR.Tests
{
    /// <summary>Starts one of the project's programs the way an installer or a user does: as its own process, under Mono here.</summary>
    internal static class ProgramRunner
    {
        public static int Run(string exeName, string workingDir, out string output, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName);
            bool mono = Type.GetType("Mono.Runtime") != null;
            var psi = new ProcessStartInfo(mono ? "mono" : exe)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = workingDir,
            };
            string quoted = string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\""));
            psi.Arguments = mono ? "\"" + exe + "\" " + quoted : quoted;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(psi))
            {
                output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(exeName); }
                return p.ExitCode;
            }
        }

        private static readonly List<string> dirs = new List<string>();

        /// <summary>A new folder under the temp folder's lanritor-tests, removed when the test has ended (see TestFramework).</summary>
        public static string NewDir()
        {
            string d = Path.Combine(Path.GetTempPath(), "lanritor-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            lock (dirs) dirs.Add(d);
            return d;
        }

        internal static int DirCount
        {
            get { lock (dirs) return dirs.Count; }
        }

        /// <summary>Removes the folders made since the first <paramref name="from"/>.</summary>
        internal static void RemoveDirs(int from)
        {
            lock (dirs)
            {
                for (int i = dirs.Count - 1; i >= from; i--)
                {
                    try { Directory.Delete(dirs[i], true); }
                    catch (IOException) { } // gone already, or still written to by a program left running: seen in the temp folder
                    dirs.RemoveAt(i);
                }
            }
        }
    }
}
