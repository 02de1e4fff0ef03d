// Stand-in for the vendor LocalPolicy library, which edits the local group policy object through
// Windows' GPO COM interface. Here the policy's registry settings go straight to the registry
// (Mono emulates it), where an applied policy leaves them.
using Microsoft.Win32;

namespace LocalPolicy
{
    public enum GroupPolicySection
    {
        Machine
    }

    public class ComputerGroupPolicyObject
    {
        private RegistryKey machineKey;

        /// <summary>
        /// The root of the section's settings: HKEY_LOCAL_MACHINE for the machine section.
        /// </summary>
        public RegistryKey GetRootRegistryKey(GroupPolicySection section)
        {
            return machineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
        }

        /// <summary>
        /// Writes the settings made through the root key to the store.
        /// </summary>
        public void Save()
        {
            machineKey?.Flush();
        }
    }
}
