using System;
using Microsoft.Win32;

namespace LANRITOR.Setup
{
    /// <summary>
    /// Reads the product's settings from HKLM, trying the 32-bit view under Wow6432Node before the
    /// plain path.
    /// </summary>
    public class LanritorRegistryHelper
    {
        public const string MWKey = @"SOFTWARE\Level Platforms\Managed Workplace";
        public const string SCKey = @"SOFTWARE\Level Platforms\Managed Workplace\Service Center";
        public const string OMKey = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager";
        public const string SCInstallKey = @"SOFTWARE\Level Platforms\Managed Workplace\Service Center\Install";
        public const string OMInstallKey = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";
        /// <summary>
        /// Read ONE named registry value from the given (root) key. 
        /// </summary>
        public static string ReadRegistryValue(string strRootKey, string strName)
        {
            // Returns an empty string, never null, when the key or value is missing, so callers
            // can test with IsNullOrEmpty.
            string result = "";
            //Registry keys stored under node SOFTWARE\Microsoft folder got redirected to node SOFTWARE\Wow6432Node section for 64bit, (whereas their uses stored in 32bit registry section). 
            //You can check these Registry keys using registry editor that comes by default in 32bit. 
            //1. Look at the registry under the SOFTWARE\Level Platforms\Managed Workplace\Install
            //2. However if you peek into the SOFTWARE\Wow6432Node\Level Platforms\Managed Workplace\Install section of the registry, 
            //   you will see all these registry entries which are stored under the SOFTWARE\Microsoft\Cryptography section      
            //3. Since our setuo msi is 32-bit, the registry keys have been redirected.            
            //MWIX Tries to access SOFTWARE\Level Platforms\Managed Workplace\Install but gets \SOFTWARE\Wow6432Node\Level Platforms\Managed Workplace\Install, 
            //and since we have a catch all that kind of thing just fails silently.
            RegistryKey rkey = Registry.LocalMachine.OpenSubKey(
                RegistryRedirectionFor64bitMode(strRootKey),
                false);
            // Falls back to the path as given, which covers a 32-bit process, where the rewrite is
            // skipped, and keys that exist only outside Wow6432Node.
            if (rkey == null)
            {
                rkey = Registry.LocalMachine.OpenSubKey(
                    strRootKey,
                    false);
            }
            if (rkey != null)
            {
                object o = rkey.GetValue(strName);
                if (o != null)
                {
                    // Any registry type is turned into text, so DWORD values come back as decimal
                    // strings.
                    result = o.ToString();
                }
                else
                {
                    SetupLog.Warn("Unable to read registry key value " + strName);
                }
                rkey.Close();
            }
            else
            {
                SetupLog.Warn("Registry key " + strRootKey + " does not exist");
            }
            return result;
        }

        /// <summary>
        /// Tries to find if there is a Wow6432Node to add or a 64-bit architecture to redirect
        /// </summary>
        public static string RegistryRedirectionFor64bitMode(string strKey)
        {
            if (IntPtr.Size == 8)
            {
                //We are in 64-bit architecture                
                string match = "SOFTWARE\\";
                // ToUpper makes both tests ignore letter case. IndexOf equal to 0 means the key
                // starts with the prefix, and any earlier match is a different key.
                if (strKey.ToUpper().IndexOf(match) == 0 && strKey.ToUpper().IndexOf("WOW6432NODE") < 0)
                {
                    // The remainder keeps its original letter case; only the prefix is rebuilt.
                    strKey = match + @"Wow6432Node\" + strKey.Substring(match.Length);
                }
            }
            return strKey;
        }
    }
}
