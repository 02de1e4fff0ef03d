using System;
using System.Diagnostics;
using System.Reflection;

namespace LANRITOR.Setup
{
    /// <summary>
    /// The file version of the running setup program, which is the product version it installs.
    /// </summary>
    public static class VersioningControl
    {
        public static string GetCurrentFileVersion()
        {
            Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return FileVersionInfo.GetVersionInfo(entry.Location).FileVersion ?? entry.GetName().Version.ToString();
        }

        public static Version GetCurrentRunningAssemblyFileVersion()
        {
            return new Version(GetCurrentFileVersion());
        }
    }
}
