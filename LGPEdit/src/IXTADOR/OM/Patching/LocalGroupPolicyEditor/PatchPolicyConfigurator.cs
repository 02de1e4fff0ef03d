/*
 * Writes Windows Update policy values from a key=value text file into the machine section of the
 * local Group Policy object, or deletes them. SetPolicy reads the file into a dictionary and
 * refuses to write unless every expected key is present. It then writes the WindowsUpdate key and
 * saves, and writes the AU subkey and saves again. Optional AU values are written when the file
 * gives them and deleted when it leaves them empty. RemovePolicy deletes the AU subkey before its
 * parent and saves after each step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LocalPolicy;
using Microsoft.Win32;

namespace IXTADOR.OM.Patching.LocalGroupPolicyEditor
{
    public class PatchPolicyConfigurator
    {
        // Path to registry key where patch policy data is stored
        private const string WU_AU_PATH = @"Software\Policies\Microsoft\Windows\WindowsUpdate\AU";
        /// <summary>
        /// Parent of WU_AU_PATH. RemovePolicy depends on this nesting when it deletes the child key
        /// first.
        /// </summary>
        private const string WU_PATH = @"Software\Policies\Microsoft\Windows\WindowsUpdate";

        /// <summary>
        /// Each name is used both as a registry value name and as a key the config file must
        /// contain. The dictionary uses the default comparer, so file keys must match these names
        /// exactly, including case.
        /// </summary>
        private const string WUServer = "WUServer";
        private const string WUStatusServer = "WUStatusServer";
        private const string TargetGroup = "TargetGroup";
        private const string TargetGroupEnabled = "TargetGroupEnabled";
        private const string ElevateNonAdmins = "ElevateNonAdmins";
        private const string AUOptions = "AUOptions";
        private const string AutoInstallMinorUpdates = "AutoInstallMinorUpdates";
        private const string DetectionFrequency = "DetectionFrequency";
        private const string DetectionFrequencyEnabled = "DetectionFrequencyEnabled";
        private const string NoAutoUpdate = "NoAutoUpdate";
        private const string AlwaysAutoRebootAtScheduledTime = "AlwaysAutoRebootAtScheduledTime";
        private const string AlwaysAutoRebootAtScheduledTimeMinutes = "AlwaysAutoRebootAtScheduledTimeMinutes";
        private const string ScheduledInstallDay = "ScheduledInstallDay";
        private const string ScheduledInstallTime = "ScheduledInstallTime";
        private const string UseWUServer = "UseWUServer";
        private const string NoAutoRebootWithLoggedOnUsers = "NoAutoRebootWithLoggedOnUsers";
        private const string RebootRelaunchTimeoutEnabled = "RebootRelaunchTimeoutEnabled";
        private const string RebootRelaunchTimeout = "RebootRelaunchTimeout";
        private const string RebootWarningTimeoutEnabled = "RebootWarningTimeoutEnabled";
        private const string RebootWarningTimeout = "RebootWarningTimeout";
        private const string RescheduleWaitTimeEnabled = "RescheduleWaitTimeEnabled";
        private const string RescheduleWaitTime = "RescheduleWaitTime";
        private const string DisableDualScan = "DisableDualScan";

        /// <summary>
        /// Returns false without touching the policy when a key is missing, and true after both
        /// saves. A missing file or an unconvertible value surfaces as an exception. If a
        /// conversion fails in the AU block, the WindowsUpdate values are already saved.
        /// </summary>
        public bool SetPolicy(string configFile)
        {
            var settings = ReadPolicyFile(configFile);
            bool isValidated = ValidateSettings(settings);
            if (!isValidated)
            {
                // Check if any required setting is not found.
                Console.WriteLine($"Error: Patch policy is incomplete.");
                // Dumps everything that was parsed, so the missing key can be found by comparing
                // it against the names checked in ValidateSettings.
                PrintSettings(settings);
                return false;
            }

            // One policy object serves both blocks. Writes go through its machine root key, and
            // each block ends with Save.
            var localPolicyObject = new ComputerGroupPolicyObject();

            using (var wuPolicyLKM = localPolicyObject
                .GetRootRegistryKey(GroupPolicySection.Machine))
            {
                // CreateSubKey opens the key when it already exists, so running Set again
                // overwrites the values instead of failing.
                using (var wuRegkey = wuPolicyLKM.CreateSubKey(WU_PATH))
                {
                    SetRegSZ(wuRegkey, WUServer, settings[WUServer]);
                    SetRegSZ(wuRegkey, WUStatusServer, settings[WUServer]);
                    SetRegSZ(wuRegkey, TargetGroup, settings[TargetGroup]);
                    // SetRegDWORD parses with Convert.ToUInt32, which throws on empty, non-numeric
                    // or negative text. These keys therefore need a number such as 1, even though
                    // ValidateSettings only checks that they are present.
                    SetRegDWORD(wuRegkey, TargetGroupEnabled, settings[TargetGroupEnabled]);
                    SetRegDWORD(wuRegkey, ElevateNonAdmins, settings[ElevateNonAdmins]);
                    SetRegDWORD(wuRegkey, DisableDualScan, settings[DisableDualScan]);
                }
            }

            localPolicyObject.Save();

            // The root key is opened again after the first Save, and a second Save follows, so the
            // AU values are committed as a separate step.
            using (var wuPolicyLKM = localPolicyObject
                .GetRootRegistryKey(GroupPolicySection.Machine))
            {
                using (var wuRegkey = wuPolicyLKM.CreateSubKey(WU_AU_PATH))
                {
                    // Names are captured before any write. The optional values below are written
                    // only by the WriteOrRemove helpers, so this snapshot tells those helpers
                    // which names already exist and may be deleted.
                    var existingValueNames = wuRegkey.GetValueNames();
                    
                    SetRegDWORD(wuRegkey, AUOptions, settings[AUOptions]);
                    SetRegDWORD(wuRegkey, AutoInstallMinorUpdates, settings[AutoInstallMinorUpdates]);
                    SetRegDWORD(wuRegkey, DetectionFrequency, settings[DetectionFrequency]);
                    SetRegDWORD(wuRegkey, DetectionFrequencyEnabled, settings[DetectionFrequencyEnabled]);
                    SetRegDWORD(wuRegkey, NoAutoUpdate, settings[NoAutoUpdate]);
                    SetRegDWORD(wuRegkey, AlwaysAutoRebootAtScheduledTime, settings[AlwaysAutoRebootAtScheduledTime]);
                    SetRegDWORD(
                        wuRegkey,
                        AlwaysAutoRebootAtScheduledTimeMinutes,
                        settings[AlwaysAutoRebootAtScheduledTimeMinutes]);
                    SetRegDWORD(wuRegkey, ScheduledInstallDay, settings[ScheduledInstallDay]);
                    SetRegDWORD(wuRegkey, ScheduledInstallTime, settings[ScheduledInstallTime]);
                    SetRegDWORD(wuRegkey, UseWUServer, settings[UseWUServer]);

                    // An empty value removes the setting instead of writing it. For example,
                    // RebootWarningTimeout= deletes any earlier RebootWarningTimeout value, while
                    // RebootWarningTimeout=30 writes DWORD 30.
                    WriteOrRemoveBoolValue(
                        wuRegkey, NoAutoRebootWithLoggedOnUsers, existingValueNames,
                        settings[NoAutoRebootWithLoggedOnUsers]);
                    WriteOrRemoveBoolValue(
                        wuRegkey, RebootRelaunchTimeoutEnabled, existingValueNames,
                        settings[RebootRelaunchTimeoutEnabled]);
                    WriteOrRemoveIntValue(
                        wuRegkey, RebootRelaunchTimeout, existingValueNames,
                        settings[RebootRelaunchTimeout]);
                    WriteOrRemoveBoolValue(
                        wuRegkey, RebootWarningTimeoutEnabled, existingValueNames,
                        settings[RebootWarningTimeoutEnabled]);
                    WriteOrRemoveIntValue(
                        wuRegkey, RebootWarningTimeout, existingValueNames,
                        settings[RebootWarningTimeout]);
                    WriteOrRemoveBoolValue(
                        wuRegkey, RescheduleWaitTimeEnabled, existingValueNames,
                        settings[RescheduleWaitTimeEnabled]);
                    WriteOrRemoveIntValue(
                        wuRegkey, RescheduleWaitTime, existingValueNames,
                        settings[RescheduleWaitTime]);
                }
            }

            localPolicyObject.Save();
            return true;
        }

        /// <summary>
        /// The AU key is deleted first because DeleteSubKey throws InvalidOperationException when a
        /// key still has subkeys, so deleting the parent first would fail; the parent delete still
        /// throws if it holds any other subkey. The false argument makes each delete a no-op when
        /// the key is absent, so Remove can run repeatedly.
        /// </summary>
        public void RemovePolicy()
        {
            var localPolicyObject = new ComputerGroupPolicyObject();
            // delete the subkey.
            using (var wuPolicyLKM = localPolicyObject
                .GetRootRegistryKey(GroupPolicySection.Machine))
            {
                wuPolicyLKM.DeleteSubKey(WU_AU_PATH, false);
            }

            localPolicyObject.Save();

            using (var wuPolicyLKM = localPolicyObject
                .GetRootRegistryKey(GroupPolicySection.Machine))
            {
                wuPolicyLKM.DeleteSubKey(WU_PATH, false);
            }

            // call save to make update to gpt
            localPolicyObject.Save();
        }

        /// <summary>
        /// Splits each line on '='. A line with exactly one '=' gives a key and a value, so
        /// AUOptions=4 maps AUOptions to 4. A line with no '=' or with several maps its first token
        /// to an empty value, so TargetGroup=a=b yields an empty TargetGroup. Nothing is trimmed,
        /// so "AUOptions = 4" stores the key "AUOptions ", which validation won't match. A later
        /// line overwrites an earlier one with the same key, and a blank line adds an empty key.
        /// </summary>
        private Dictionary<string, string> ReadPolicyFile(string configFile)
        {
            var settings = new Dictionary<string, string>();
            using (StreamReader sr = new StreamReader(configFile))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    var tokens = line.Split(new char[] { '=' });
                    if (tokens.Count() == 2)
                    {
                        settings[tokens[0]] = tokens[1];
                    }
                    else
                    {
                        settings[tokens[0]] = string.Empty;
                    }
                }
            }

            return settings;
        }
        
        /// <summary>
        /// Checks only that all 23 names are present as keys. Values are not checked, so an empty
        /// or malformed value passes here and fails later in Convert. Extra keys are ignored.
        /// </summary>
        private bool ValidateSettings(Dictionary<string, string> settings)
        {
            return settings.Keys.Contains(WUServer)
                && settings.Keys.Contains(WUStatusServer)
                && settings.Keys.Contains(TargetGroup)
                && settings.Keys.Contains(TargetGroupEnabled)
                && settings.Keys.Contains(ElevateNonAdmins)
                && settings.Keys.Contains(AUOptions)
                && settings.Keys.Contains(AutoInstallMinorUpdates)
                && settings.Keys.Contains(DetectionFrequency)
                && settings.Keys.Contains(DetectionFrequencyEnabled)
                && settings.Keys.Contains(NoAutoUpdate)
                && settings.Keys.Contains(AlwaysAutoRebootAtScheduledTime)
                && settings.Keys.Contains(AlwaysAutoRebootAtScheduledTimeMinutes)
                && settings.Keys.Contains(ScheduledInstallDay)
                && settings.Keys.Contains(ScheduledInstallTime)
                && settings.Keys.Contains(UseWUServer)
                && settings.Keys.Contains(NoAutoRebootWithLoggedOnUsers)
                && settings.Keys.Contains(RebootRelaunchTimeoutEnabled)
                && settings.Keys.Contains(RebootRelaunchTimeout)
                && settings.Keys.Contains(RebootWarningTimeoutEnabled)
                && settings.Keys.Contains(RebootWarningTimeout)
                && settings.Keys.Contains(RescheduleWaitTimeEnabled)
                && settings.Keys.Contains(RescheduleWaitTime)
                && settings.Keys.Contains(DisableDualScan);
        }

        /// <summary>
        /// Prints one key=value line per entry in dictionary order, in the same format as the input
        /// file.
        /// </summary>
        private void PrintSettings(
            Dictionary<string, string> settings)
        {
            Console.WriteLine($"Requested patch policy settings:");
            foreach (var setting in settings.Keys)
            {
                Console.WriteLine($"{setting}={settings[setting]}");
            }
        }

        /// <summary>
        /// Empty means remove. The name is deleted only when it appears in the snapshot, because
        /// DeleteValue without a flag throws for a missing name. The match is an exact ordinal
        /// comparison, so a stored name that differs only in case is left in place.
        /// </summary>
        private void WriteOrRemoveIntValue(RegistryKey wupath, string valueKey, string[] existingValues, 
            string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Write value.
                SetRegDWORD(wupath, valueKey, Convert.ToUInt32(value));
            }
            else
            {
                // Remove value if exists.
                if (existingValues.FirstOrDefault(x => x == valueKey) != null)
                {
                    wupath.DeleteValue(valueKey);
                }
            }
        }

        /// <summary>
        /// Convert.ToBoolean accepts only true or false text, in any case, so 1 or yes throws
        /// FormatException. The bool then becomes DWORD 1 or 0; for example, False writes 0.
        /// </summary>
        private void WriteOrRemoveBoolValue(RegistryKey wupath, string valueKey, string[] existingValues,
            string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Write value.
                bool b = Convert.ToBoolean(value);
                SetRegDWORD(wupath, valueKey, Convert.ToUInt32(b));
            }
            else
            {
                // Remove value if exists.
                if (existingValues.FirstOrDefault(x => x == valueKey) != null)
                {
                    wupath.DeleteValue(valueKey);
                }
            }
        }

        /// <summary>
        /// String overload used for the required values. Convert.ToUInt32 rejects empty, negative
        /// or out-of-range text; for example, 4294967296 throws OverflowException.
        /// </summary>
        private void SetRegDWORD(RegistryKey wupath, string name, string value)
        {
            SetRegDWORD(wupath, name, Convert.ToUInt32(value));
        }

        private void SetRegDWORD(RegistryKey wupath, string name, uint value)
        {
            wupath.SetValue(name, value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Stores the text unchanged as REG_SZ. An empty string from the file is written as an
        /// empty value, not skipped.
        /// </summary>
        private void SetRegSZ(RegistryKey wupath, string name, string value)
        {
            wupath.SetValue(name, value, RegistryValueKind.String);
        }
    }
}
