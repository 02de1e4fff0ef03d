/*
 * Probes a local or remote Windows machine's registry through a WmiRegistry connection to find the
 * Python and PowerShell executables and to check or relax the PowerShell execution policy, and
 * also holds small regex and Base64 utilities. Every registry method opens its own WmiRegistry
 * with the given device name and optional credentials and disposes it before returning, so no
 * connection state is shared between calls. Results come back as a bool, with the found path or
 * the policy read written to a ref parameter.
 */
using System;
using System.Management;
using System.Text;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace MWAutomationRunner
{
    /// <summary>
    /// Stateless static helpers; each registry probe is independent and can be called in any order.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Returns true on the first non-empty executable path found, searching App Paths entries
        /// first and then PythonCore 3.x install keys; pythonExecutionPath holds the last value
        /// read, so on failure it carries the result of the final lookup.
        /// </summary>
        public static bool IsPythonInstalled(string targetDevice, ref string pythonExecutionPath, string userName = null, string password = null)
        {
            bool isPythonFound = false;
            using (WmiRegistry remoteRegOps = new WmiRegistry(targetDevice, userName, password))
            {
                // An empty value name reads the key's default value, which App Paths uses to hold
                // the executable path.
                pythonExecutionPath = remoteRegOps.GetRegSZ(WmiRegistry.RegistryHive.HKLM, @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\Python.exe", string.Empty);
                isPythonFound = !string.IsNullOrEmpty(pythonExecutionPath);
                if (!isPythonFound)
                {
                    // The Wow6432Node variant covers a 32-bit registration on a 64-bit machine.
                    pythonExecutionPath = remoteRegOps.GetRegSZ(WmiRegistry.RegistryHive.HKLM, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\App Paths\Python.exe", string.Empty);
                    isPythonFound = !string.IsNullOrEmpty(pythonExecutionPath);
                }
                if (!isPythonFound)
                {
                    pythonExecutionPath = remoteRegOps.GetRegSZ(WmiRegistry.RegistryHive.HKCU, @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\Python.exe", string.Empty);
                    isPythonFound = !string.IsNullOrEmpty(pythonExecutionPath);
                    if (!isPythonFound)
                    {
                        pythonExecutionPath = remoteRegOps.GetRegSZ(WmiRegistry.RegistryHive.HKCU, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\App Paths\Python.exe", string.Empty);
                        isPythonFound = !string.IsNullOrEmpty(pythonExecutionPath);
                    }
                }
                if (!isPythonFound)
                {
                    // Minor versions are tried from 3.99 down to 3.1, so the newest registered 3.x
                    // wins; Ver is unsigned, and the loop ends when it decrements from 1 to 0.
                    for (uint Ver = 99; Ver >= 1; Ver--)
                    {
                        // Per User and Per Machine installations
                        if (!isPythonFound)
                        {
                            // For each version the order is machine-wide, machine-wide 32-bit,
                            // then every user hive, then every user hive's 32-bit key.
                            pythonExecutionPath = remoteRegOps.GetRegSZ(WmiRegistry.RegistryHive.HKLM, @"SOFTWARE\Python\PythonCore\3." + Ver + @"\InstallPath", "ExecutablePath");
                            isPythonFound = !string.IsNullOrEmpty(pythonExecutionPath);
                            if (isPythonFound)
                            {
                                // Each break below leaves only the innermost loop; later outer
                                // iterations do nothing because every block first checks
                                // isPythonFound.
                                break;
                            }
                        }
                        if (!isPythonFound)
                        {
                            pythonExecutionPath = remoteRegOps.GetRegSZ(WmiRegistry.RegistryHive.HKLM, @"SOFTWARE\Wow6432Node\Python\PythonCore\3." + Ver + @"\InstallPath", "ExecutablePath");
                            isPythonFound = !string.IsNullOrEmpty(pythonExecutionPath);
                            if (isPythonFound)
                            {
                                break;
                            }
                        }
                        if (!isPythonFound)
                        {
                            // Per User installations
                            foreach (string hku in remoteRegOps.EnumKey(WmiRegistry.RegistryHive.HKU, string.Empty, string.Empty))
                            {
                                // Only hives whose name contains the S-1-5-21 SID prefix are
                                // searched, which skips the built-in service account hives.
                                if (hku.ToString().Contains("S-1-5-21") & !hku.ToString().Contains("Classes")) //104914 - Added additional checking to not process the same path (which ends in Classes)
                                {
                                    pythonExecutionPath = remoteRegOps.GetRegSZ(WmiRegistry.RegistryHive.HKU, hku.ToString() + @"\SOFTWARE\Python\PythonCore\3." + Ver + @"\InstallPath", "ExecutablePath");
                                    isPythonFound = !string.IsNullOrEmpty(pythonExecutionPath);
                                    if (isPythonFound)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        if (!isPythonFound)
                        {
                            // Per User installations with 32bit interpreter on 64bit machines
                            foreach (string hku in remoteRegOps.EnumKey(WmiRegistry.RegistryHive.HKU, string.Empty, string.Empty))
                            {
                                if (hku.ToString().Contains("S-1-5-21") & !hku.ToString().Contains("Classes")) //104914 - Added additional checking to not process the same path (which ends in Classes)
                                {
                                    pythonExecutionPath = remoteRegOps.GetRegSZ(WmiRegistry.RegistryHive.HKU, hku.ToString() + @"\SOFTWARE\Wow6432Node\Python\PythonCore\3." + Ver + @"\InstallPath", "ExecutablePath");
                                    isPythonFound = !string.IsNullOrEmpty(pythonExecutionPath);
                                    if (isPythonFound)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return isPythonFound;
        }

        /// <summary>
        /// Reports Windows PowerShell as present only when an Install DWORD equals 1 and a
        /// non-empty path is registered; otherwise psExecutionPath is left as the caller passed it.
        /// </summary>
        public static bool IsPowerShellInstalled(string targetDevice, ref string psExecutionPath, string userName = null, string password = null)
        {
            bool isPSFound = false;
            using (WmiRegistry remoteRegOps = new WmiRegistry(targetDevice, userName, password))
            {
                uint psInstalledViaRegistry = remoteRegOps.GetRegDWORD(WmiRegistry.RegistryHive.HKLM, @"SOFTWARE\Microsoft\PowerShell\1", "Install");

                // The engine key 3 is checked only when key 1 does not report an installation.
                if (psInstalledViaRegistry != 1)
                    psInstalledViaRegistry = remoteRegOps.GetRegDWORD(WmiRegistry.RegistryHive.HKLM, @"SOFTWARE\Microsoft\PowerShell\3", "Install");

                if (psInstalledViaRegistry == 1)
                {
                    // The path is always read from key 1's ShellIds entry, even when the install
                    // flag came from key 3.
                    psExecutionPath = remoteRegOps.GetRegSZ(WmiRegistry.RegistryHive.HKLM, @"SOFTWARE\Microsoft\PowerShell\1\ShellIds\Microsoft.PowerShell", "Path");
                    if (!string.IsNullOrEmpty(psExecutionPath))
                    {
                        isPSFound = true;
                    }
                }
            }
            return isPSFound;
        }
        /// <summary>
        /// Detects PowerShell Core from its InstalledVersions entry, preferring the recorded
        /// install folder and otherwise deriving a path from the version's major number.
        /// </summary>
        public static bool IsPowerShellCoreInstalled(string targetDevice, ref string psExecutionPath, string userName = null, string password = null)
        {
            bool isPSFound = false;
            using (WmiRegistry remoteRegOps = new WmiRegistry(targetDevice, userName, password))
            {
                string psInstalledViaRegistry = remoteRegOps.GetRegSZ(WmiRegistry.RegistryHive.HKLM, @"SOFTWARE\Microsoft\PowerShellCore\InstalledVersions\31ab5147-9a97-4452-8443-d9709f0516e1", "SemanticVersion");
                // A present SemanticVersion value is enough to continue, even if it is empty.
                if (psInstalledViaRegistry != null)
                {
                    string psInstallLocation = remoteRegOps.GetRegSZ(WmiRegistry.RegistryHive.HKLM, @"SOFTWARE\Microsoft\PowerShellCore\InstalledVersions\31ab5147-9a97-4452-8443-d9709f0516e1", "InstallLocation");
                    if (string.IsNullOrEmpty(psInstallLocation))
                    {
                        try
                        {
                            // Version parses only numeric dotted text: "6.2.3" gives Major 6 and
                            // the path "%ProgramFiles%\PowerShell\6\pwsh.exe", with the
                            // environment variable left unexpanded for the caller; text like
                            // "7.0.0-preview" throws and is logged below, returning false.
                            Version vPswerShell = new Version(psInstalledViaRegistry);
                            // powershell installed via msi
                            if (vPswerShell.Major.Equals(6))
                            {
                                psExecutionPath = @"%ProgramFiles%\PowerShell\" + vPswerShell.Major + @"\pwsh.exe";
                            }
                            else
                            {
                                // Any major other than 6 with no install folder is reported as not
                                // found.
                                return false;
                            }
                            isPSFound = true;
                        }
                        catch (Exception e)
                        {
                            Logger.Log("Helper: Unable to parse Powershell Core major version from registry", false);
                            Logger.Log(e.Message, false);
                        }
                    }
                    else
                    {
                        // With a recorded folder such as C:\Tools\pwsh the result is
                        // C:\Tools\pwsh\pwsh.exe, with no version check.
                        psExecutionPath = psInstallLocation + @"\pwsh.exe";
                        isPSFound = true;
                    }
                }
            }
            return isPSFound;
        }

        /// <summary>
        /// Returns true when the machine policy already allows running scripts, or when it was
        /// blocking and autoEnablePowerShell succeeded in writing RemoteSigned.
        /// </summary>
        public static bool FixPSExecutionPolicy(string targetDevice, bool autoEnablePowerShell, ref string currentPolicy, string userName = null, string password = null)
        {
            bool isPSExecutionPolicySet = false;
            using (WmiRegistry remoteRegOps = new WmiRegistry(targetDevice, userName, password))
            {
                string psExecutionPolicy = remoteRegOps.GetRegSZ(WmiRegistry.RegistryHive.HKLM, @"SOFTWARE\Microsoft\PowerShell\1\ShellIds\Microsoft.PowerShell", "ExecutionPolicy");
                // currentPolicy reports the value read before any change, so callers can see what
                // was replaced.
                currentPolicy = psExecutionPolicy;
                if (!string.IsNullOrEmpty(psExecutionPolicy))
                {
                    // The comparison is case-sensitive; any other non-empty value such as
                    // Unrestricted, Bypass or RemoteSigned counts as already allowing scripts,
                    // while an empty or missing value is treated like a blocking one.
                    if (string.Compare(psExecutionPolicy, @"Restricted") == 0 || string.Compare(psExecutionPolicy, @"AllSigned") == 0 || string.Compare(psExecutionPolicy, @"Undefined") == 0)
                    {
                        // set it to RemoteSigned later if required
                        isPSExecutionPolicySet = false;
                    }
                    else
                    {
                        isPSExecutionPolicySet = true;
                    }
                }
                if (!isPSExecutionPolicySet)
                {
                    if (autoEnablePowerShell)
                    {
                        // The return value here is whatever SetRegSZ reports for the write.
                        isPSExecutionPolicySet = remoteRegOps.SetRegSZ(WmiRegistry.RegistryHive.HKLM, @"SOFTWARE\Microsoft\PowerShell\1\ShellIds\Microsoft.PowerShell", "ExecutionPolicy", @"RemoteSigned");
                    }
                }
            }
            return isPSExecutionPolicySet;
        }

        /// <summary>
        /// Returns whether the pattern matches anywhere in data; exceptions from matching, such as
        /// a null data argument, are swallowed and give false.
        /// </summary>
        public static bool RegexCheck(string data, string regex)
        {
            bool match = false;
            // The pattern is compiled outside the try, so an invalid pattern throws to the caller
            // rather than returning false.
            Regex r = new Regex(regex);
            try
            {
                match = r.Match(data).Success;
            }
            catch (Exception)
            {
            }
            return match;
        }
        /// <summary>
        /// Encodes the text's UTF-8 bytes as Base64, for example "abc" gives "YWJj"; null and empty
        /// input come back unchanged.
        /// </summary>
        public static string Base64Encrypt(string strData)
        {
            if (string.IsNullOrEmpty(strData))
            {
                return strData;
            }
            byte[] bytData = Encoding.UTF8.GetBytes(strData);
            return Convert.ToBase64String(bytData);
        }
        /// <summary>
        /// Reverses Base64Encrypt: null and empty input come back unchanged, and text that is not
        /// valid Base64 throws a FormatException to the caller.
        /// </summary>
        public static string Base64Decrypt(string strData)
        {
            if (string.IsNullOrEmpty(strData))
            {
                return strData;
            }
            byte[] bytData = Convert.FromBase64String(strData);
            return Encoding.UTF8.GetString(bytData);
        }
    }
}
