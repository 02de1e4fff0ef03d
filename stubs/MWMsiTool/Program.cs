// Stand-in for MWMsiTool1.0.exe, an outside tool (not in the project) that MWInstallManager
// starts before every verb as "MWMsiTool1.0.exe -ik" to end running msiexec.exe processes, so
// that its own MSI work is not blocked. This stand-in does that: with -ik it kills the processes
// named msiexec and exits 0; other arguments do nothing.
using System;
using System.Diagnostics;

namespace MWMsiTool
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (Array.IndexOf(args, "-ik") >= 0)
            {
                foreach (Process msiexec in Process.GetProcessesByName("msiexec"))
                {
                    msiexec.Kill();
                    Console.WriteLine("Ended msiexec process " + msiexec.Id);
                }
            }
            return 0;
        }
    }
}
