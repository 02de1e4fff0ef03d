using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// One startup item: a Run value of HKLM or of a user (HKCU), or a shortcut in a startup folder,
    /// enabled or in the disabled list.
    /// </summary>
    [DataContract]
    public class StartupItemMetadata
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Manufacturer { get; set; }
        [DataMember] public string Command { get; set; }
        [DataMember] public string Location { get; set; }
        [DataMember] public string ShortcutName { get; set; }
        [DataMember] public string UserSID { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public bool Disabled { get; set; }

        /// <summary>An item of a user's Run key (shown as HKCU), which each user holds separately.</summary>
        public bool IsUserSpecific
        {
            get { return Location != null && Location.StartsWith("HKCU", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>The same item (command, place and user), whatever its name, maker or state.</summary>
        public bool IsEquivalent(StartupItemMetadata other)
        {
            return IsEquivalentWithoutLocation(other) && string.Equals(Location, other.Location, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsEquivalentWithoutLocation(StartupItemMetadata other)
        {
            return string.Equals(Command, other.Command, StringComparison.OrdinalIgnoreCase)
                && string.Equals(UserSID ?? "", other.UserSID ?? "", StringComparison.OrdinalIgnoreCase);
        }
    }

    [DataContract]
    public class StartupItemMetadataSummary : OperationResult
    {
        public StartupItemMetadataSummary()
        {
            Succeeded = true;
        }

        [DataMember] public List<StartupItemMetadata> StartupItemMetadatas { get; set; }
        [DataMember] public List<UserInfo> UserInfos { get; set; }
    }

    /// <summary>A startup item to enable or disable; CommandExe names its Run value or shortcut.</summary>
    [DataContract]
    public class StartupItemModification
    {
        [DataMember] public bool Enable { get; set; }
        [DataMember] public string Command { get; set; }
        [DataMember] public string CommandExe { get; set; }
        [DataMember] public string Location { get; set; }
        [DataMember] public string ShortcutName { get; set; }
        [DataMember] public string UserSID { get; set; }
    }

    [DataContract]
    public class StartupItemModifications
    {
        [DataMember] public List<StartupItemModification> ChangesToMake { get; set; }
    }

    [DataContract]
    public class StartupItemModificationResults : OperationResult
    {
        public StartupItemModificationResults()
        {
            FailedChanges = new List<StartupItemModification>();
        }

        [DataMember] public List<StartupItemModification> FailedChanges { get; set; }
    }

    /// <summary>A local user profile whose Run key and startup folder the startup manager reads.</summary>
    [DataContract]
    public class UserInfo
    {
        [DataMember] public string UserName { get; set; }
        [DataMember] public string UserSID { get; set; }
        [DataMember] public string UserStartupFolder { get; set; }
        [DataMember] public bool HasStartupFolder { get; set; }
        [DataMember] public bool HasRegistryKey { get; set; }
        [DataMember] public UserRegistryOperation UserRegistryOperation { get; set; }
    }

    /// <summary>How a user's registry hive was reached: already loaded, loaded from the profile, or not.</summary>
    [DataContract]
    public enum UserRegistryOperation
    {
        [EnumMember] ProfileAlreadyLoaded,
        [EnumMember] ProfileLoadingSuccess,
        [EnumMember] ProfileLoadingFailure,
        [EnumMember] ProfileNoLongerExists
    }
}
