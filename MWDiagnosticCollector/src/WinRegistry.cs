using Microsoft.Win32;

namespace MWDiagnosticCollector
{
    public static class WinRegistry
    {
        /// <summary>A string value under HKLM, or null when the key or value is missing.</summary>
        public static string GetRegSZ(string key, string value)
        {
            using (var k = Registry.LocalMachine.OpenSubKey(key))
                return k == null ? null : k.GetValue(value) as string;
        }
    }
}
