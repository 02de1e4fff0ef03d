/*
 * Lists and changes the programs started from the Run registry keys and startup folders, for the
 * machine and for every user profile found on disk. GetStartupItems merges machine Run values
 * (both the native and the Wow6432Node path), the disabled-items registry key, each user's Run
 * values, and the common and per-user startup folders with their hidden disabled subfolders into
 * one summary. ModifyStartupItems first checks each change against the allowed Run keys or startup
 * folders. It then loads the user's hive through PerformRegistryOperation when the change names a
 * SID, writes or deletes the Run value or file, and adds or clears the matching disabled record.
 * One WMI session to the local machine is created on first use and shared by all calls through
 * static fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;
using LANRITOR.ManagementTools.Entities;
using LANRITOR.ManagementTools.Server.Common;
using LANRITOR.Security;
using LANRITOR.NetworkTools.Win32;
using System.ServiceModel;
using LANRITOR.NetworkTools.Wmi;
using System.Management;

namespace LANRITOR.ManagementTools.Server.StartupManager
{
    /// <summary>
    /// One service instance handles all calls and lets them run concurrently, so every field below
    /// is shared between requests. Only the lazy creation of the WMI session is serialized, in
    /// GetWmiSession.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class StartupManager : IStartupManager, ITargetContext
    {
        /// <summary>
        /// Shared WMI provider used for registry reads through the session: enumerating HKEY_USERS
        /// and ProfileList, and reading profile values.
        /// </summary>
        private static DefaultWmiProvider wmiService = new DefaultWmiProvider();
        private static ManagementScope scope = new ManagementScope();
        /// <summary>
        /// Null until the first GetWmiSession call; after that the same session is reused for the
        /// life of the process.
        /// </summary>
        private static WmiSession session = null;
        private static readonly object sessionLock = new object();

        /// <summary>
        /// Locations passed to and from clients use the short prefixes, as in
        /// "HKLM\SOFTWARE\...\Run". The long names are used to translate RegistryKey.Name and to
        /// build paths for Registry.SetValue.
        /// </summary>
        private const string HKLMLong = "HKEY_LOCAL_MACHINE";
        private const string HKLMShort = "HKLM";
        private const string HKCULong = "HKEY_CURRENT_USER";
        private const string HKCUShort = "HKCU";
        private const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// The 32-bit view path is listed on its own so that its values are read and accepted as a
        /// valid location alongside the native Run key.
        /// </summary>
        private const string RunKey32 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// Each subkey here records one disabled Run value, with command, hkey, key, item and
        /// timestamp values. AddToDisabledList writes these records and GetAllDisabledStartupItems
        /// reads them back.
        /// </summary>
        private const string DisabledStartupItemsKey = @"SOFTWARE\Microsoft\Shared Tools\MSConfig\startupreg";
        /// <summary>
        /// Subkeys here are read as disabled startup-folder items, using their command and path
        /// values; this class never writes to this key.
        /// </summary>
        private const string DisabledStartupFolderItemsKey = @"SOFTWARE\Microsoft\Shared Tools\MSConfig\startupfolder";
        /// <summary>
        /// A startup folder item is disabled by moving its file into a hidden subfolder of this
        /// name inside the same startup folder.
        /// </summary>
        private const string LANRITORDisabledFolderName = "LANRITORDisabled";

        /// <summary>
        /// The order of steps matters. Each user's list is extended with every copy added to the
        /// summary, so later Has checks see the earlier additions and a user does not receive the
        /// same item twice. Users whose hive cannot be loaded are left out of the per-user passes.
        /// </summary>
        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public StartupItemMetadataSummary GetStartupItems()
        {
            StartupItemMetadataSummary summary = new StartupItemMetadataSummary();

            try
            {
                // The list is created inside the try, so an exception returns the summary with
                // whatever was gathered before it, plus the error.
                summary.StartupItemMetadatas = new List<StartupItemMetadata>();

                // Local Machine
                RegistryKey runKey = Registry.LocalMachine.OpenSubKey(RunKey, false);
                // OpenSubKey returns null when the key does not exist; that source is then
                // skipped.
                if (runKey != null)
                {
                    List<StartupItemMetadata> startupItems = GetStartupItems(runKey);
                    summary.StartupItemMetadatas.AddRange(startupItems);
                }
                RegistryKey runKey32 = Registry.LocalMachine.OpenSubKey(RunKey32, false);
                if (runKey32 != null)
                {
                    List<StartupItemMetadata> startupItems = GetStartupItems(runKey32);
                    summary.StartupItemMetadatas.AddRange(startupItems);
                }

                // Local Machine: Disabled
                List<StartupItemMetadata> allDisabledStartupItems = GetAllDisabledStartupItems();
                foreach (var startupItem in allDisabledStartupItems)
                {
                    // Disabled records hold no user SID, so user-specific ones are kept back here
                    // and copied onto each user below.
                    if (!startupItem.IsUserSpecific)
                    {
                        summary.StartupItemMetadatas.Add(startupItem);
                    }
                }

                // Users
                var userInfos = GetEmptyUserStartupItems();
                // Each user's hive is loaded if needed, and that user's Run values are read into a
                // dictionary keyed by the UserInfo objects from userInfos.
                var userStartupItems = GetUserStartupItems(userInfos);
                foreach (var userStartupItem in userStartupItems)
                {
                    // Users whose hive has no Run key get none of their own items and no copies of
                    // disabled or other users' items.
                    if (userStartupItem.Key.HasRegistryKey)
                    {
                        summary.StartupItemMetadatas.AddRange(userStartupItem.Value);
                        foreach (var disabledItem in allDisabledStartupItems)
                        {
                            // A user-specific disabled record is cloned for each user with a Run
                            // key and stamped with that user's name and SID, unless Has already
                            // finds it in that user's list.
                            if (disabledItem.IsUserSpecific && !userStartupItem.Value.Has(disabledItem))
                            {
                                var currentUserItem = disabledItem.Copy();
                                currentUserItem.UserName = userStartupItem.Key.UserName;
                                currentUserItem.UserSID = userStartupItem.Key.UserSID;
                                summary.StartupItemMetadatas.Add(currentUserItem);
                                // Adding the copy to the user's own list keeps later Has checks
                                // for this user aware of it.
                                userStartupItem.Value.Add(currentUserItem);
                            }
                        }
                    }
                }

                // Items of the other users are shown as disabled
                foreach (var userStartupItem in userStartupItems)
                {
                    // Each user is shown every item that another user has, marked disabled. For
                    // example, if user A has X, and user B has X and Y, then A gets a disabled
                    // copy of Y and B gets nothing from A. If user C also has Y, A still gets only
                    // one copy, because the first copy is already in A's list when Has runs.
                    if (userStartupItem.Key.HasRegistryKey)
                    {
                        foreach (var itemLoggedInUser in userStartupItems)
                        {
                            // The reference check skips comparing a user with itself; keys are the
                            // same UserInfo instances in both loops.
                            if (itemLoggedInUser.Key.HasRegistryKey && !object.ReferenceEquals(itemLoggedInUser.Key, userStartupItem.Key))
                            {
                                foreach (var item in itemLoggedInUser.Value)
                                {
                                    if (!userStartupItem.Value.Has(item))
                                    {
                                        var currentUserItem = item.Copy();
                                        currentUserItem.UserName = userStartupItem.Key.UserName;
                                        currentUserItem.UserSID = userStartupItem.Key.UserSID;
                                        currentUserItem.Disabled = true;
                                        summary.StartupItemMetadatas.Add(currentUserItem);
                                        userStartupItem.Value.Add(currentUserItem);
                                    }
                                }
                            }
                        }
                    }
                }

                // Local Machine: Startup Folder
                var startupFolderItems = GetStartupItemsFromStartupFolder(false);
                // Common startup folder items carry no user name or SID.
                summary.StartupItemMetadatas.AddRange(startupFolderItems);

                // Users: Startup Folder
                var userStartupFolderItems = GetStartupItemsFromUserStartupFolders(userInfos);

                // Local Machine + User: Startup Folder Disabled
                var allDisabledItemsFromAllStartupFolders = GetAllDisabledStartupItemsFromAllStartupFolders(userInfos);
                // Disabled folder items are checked against the summary before the user folder
                // items are appended below, so they are compared only with registry items and
                // common-folder items.
                foreach (var itemDisabled in allDisabledItemsFromAllStartupFolders)
                {
                    if (!summary.StartupItemMetadatas.Has(itemDisabled))
                    {
                        summary.StartupItemMetadatas.Add(itemDisabled);
                    }
                }

                // Add user startup folder items into the final list
                foreach (var user in userStartupFolderItems.Keys)
                {
                    // User folder items are appended per user, in the dictionary's key order.
                    summary.StartupItemMetadatas.AddRange(userStartupFolderItems[user]);
                }

                // Only users whose profile could be loaded
                summary.UserInfos = new List<UserInfo>();
                foreach (var userInfo in userInfos)
                {
                    // Only users whose hive was already loaded or could be loaded are returned;
                    // users with ProfileLoadingFailure or ProfileNoLongerExists are dropped.
                    if (userInfo.UserRegistryOperation == UserRegistryOperation.ProfileAlreadyLoaded ||
                        userInfo.UserRegistryOperation == UserRegistryOperation.ProfileLoadingSuccess)
                    {
                        summary.UserInfos.Add(userInfo);
                    }
                }
                summary.UserInfos = summary.UserInfos.OrderBy(u => u.UserName).ToList();
            }
            catch (Exception ex)
            {
                // Any exception in any step ends the scan; the summary keeps the items added so
                // far and carries the error.
                summary.SetError("GeneralError", ex);
            }

            return summary;
        }

        /// <summary>
        /// Each change is verified and applied on its own. A change that throws is added to
        /// FailedChanges and the loop moves on to the next change.
        /// </summary>
        [CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
        public StartupItemModificationResults ModifyStartupItems(StartupItemModifications changes)
        {
            StartupItemModificationResults result = new StartupItemModificationResults();

            // A snapshot of the HKEY_USERS subkey names, which are the hives loaded right now. It
            // is taken once and passed to every PerformRegistryOperation call in this request.
            string[] alreadyLoadedKeys = wmiService.EnumRegistryKeys(GetWmiSession(), RegistryHive.Users, "", false);
            // Built only when the first folder change appears, because GetStartupFolderPaths loads
            // every profile's hive to read its startup folder.
            List<string> startupFolders = null;

            foreach (var change in changes.ChangesToMake)
            {
                try
                {
                    // Locations starting with HKCU or HKLM are treated as registry items. Any
                    // other location is treated as a folder path and must match a known startup
                    // folder.
                    if (!(change.Location.StartsWith(HKCUShort) || change.Location.StartsWith(HKLMShort)))
                    {
                        if (startupFolders == null)
                        {
                            startupFolders = GetStartupFolderPaths();
                        }
                        // Verification throws ArgumentException before anything is written, so a
                        // rejected change leaves the registry and files untouched.
                        VerifyStartupFolderItem(change, startupFolders);
                    }
                    else
                    {
                        VerifyRegistryItem(change);
                    }

                    // Enabling writes the item first and then clears its disabled record.
                    // Disabling writes the record first, so if AddToDisabledList throws (for
                    // example, when the executable cannot be resolved) the Run value or file stays
                    // in place.
                    if (change.Enable)
                    {
                        // Actual enabling
                        if (!string.IsNullOrEmpty(change.UserSID))
                        {
                            var userInfo = change.GetUserInfoLight();
                            UserRegistryOperation uro;
                            // The change runs inside the callback while the user's hive is
                            // available under HKEY_USERS\SID, whether it was already loaded or
                            // loaded for this call.
                            PerformRegistryOperation(userInfo, alreadyLoadedKeys, (s, p) =>
                            {
                                ExecuteChange(p);
                            }, change, out uro);
                            // Any other outcome means the operation did not run. Throwing marks
                            // the change as failed and skips RemoveFromDisabledList.
                            if (uro != UserRegistryOperation.ProfileAlreadyLoaded && uro != UserRegistryOperation.ProfileLoadingSuccess)
                            {
                                throw new InvalidOperationException("The user profile could not be loaded.");
                            }
                        }
                        else
                        {
                            ExecuteChange(change);
                        }

                        // Only HKLM locations and startup-folder items are handled there; for an
                        // HKCU location nothing is removed.
                        RemoveFromDisabledList(change);
                    }
                    else
                    {
                        // Moving into the 'disabled' area
                        AddToDisabledList(change);

                        // Actual disabling
                        if (string.IsNullOrEmpty(change.UserSID))
                        {
                            // Machine-wide changes are applied directly, with no hive loading.
                            ExecuteChange(change);
                        }
                        else
                        {
                            // User specific
                            var userInfo = change.GetUserInfoLight();
                            UserRegistryOperation uro;
                            PerformRegistryOperation(userInfo, alreadyLoadedKeys, (s, p) =>
                            {
                                ExecuteChange(p);
                            }, change, out uro);
                            if (uro != UserRegistryOperation.ProfileAlreadyLoaded && uro != UserRegistryOperation.ProfileLoadingSuccess)
                            {
                                throw new InvalidOperationException("The user profile could not be loaded.");
                            }
                        }
                    }

                    // Set after each change that succeeds, from the current FailedChanges count.
                    // It stays false once any earlier change has failed, and is not assigned at
                    // all when ChangesToMake is empty.
                    result.Succeeded = result.FailedChanges.Count == 0;
                }
                catch (Exception ex)
                {
                    result.SetError("GeneralError", ex);

                    // The failed change itself is returned, so the caller can tell which changes
                    // did not apply.
                    result.FailedChanges.Add(change);
                }
            }

            return result;
        }

        /// <summary>
        /// Reports the OS version and whether the OS is 64-bit. Succeeded starts as true and
        /// becomes an error only if reading either value throws.
        /// </summary>
        public OperationResult GetTargetContext()
        {
            OperationResult result = new OperationResult();
            result.Succeeded = true;

            try
            {
                TargetContext targetContext = new TargetContext();

                targetContext.OSVersionString = Environment.OSVersion.Version.ToString();
                targetContext.Is64BitOS = Win32.Is64BitOperatingSystem();

                result.ReturnValue = targetContext;
            }
            catch (Exception ex)
            {
                result.SetError("GeneralError", ex);
            }

            return result;
        }

        /// <summary>
        /// Builds the list of allowed startup folders: the common startup folder plus each
        /// profile's own startup folder. Reading the per-user folders loads each user's hive
        /// through GetEmptyUserStartupItems.
        /// </summary>
        private static List<string> GetStartupFolderPaths()
        {
            var folders = new List<string>();
            var commonStartup = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", @"Common Startup", "");
            // Registry.GetValue returns null when the key is missing and the given default "" when
            // the value is missing; both cases add nothing.
            if (commonStartup != null && !string.IsNullOrEmpty(commonStartup.ToString()))
            {
                folders.Add(commonStartup.ToString());
            }
            foreach (var userInfo in GetEmptyUserStartupItems())
            {
                if (!string.IsNullOrEmpty(userInfo.UserStartupFolder))
                {
                    folders.Add(userInfo.UserStartupFolder);
                }
            }
            return folders;
        }

        private static void VerifyStartupFolderItem(StartupItemModification change, List<string> startupFolders)
        {
            string shortcutName = change.ShortcutName;
            // The name must be a bare file name. "app.lnk" passes, but "..\app.lnk" fails because
            // GetFileName returns "app.lnk". "." and ".." are checked explicitly because
            // GetFileName returns them unchanged.
            if (string.IsNullOrEmpty(shortcutName) || shortcutName != System.IO.Path.GetFileName(shortcutName) || shortcutName == "." || shortcutName == "..")
            {
                throw new ArgumentException("Invalid startup item name.");
            }

            string location = System.IO.Path.GetFullPath(change.Location).TrimEnd('\\');
            if (!startupFolders.Any(f => string.Equals(System.IO.Path.GetFullPath(f).TrimEnd('\\'), location, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException("Location is not a startup folder.");
            }
        }

        private static void VerifyRegistryItem(StartupItemModification change)
        {
            // Only these four exact strings are accepted, ignoring case. A subkey of a Run key, or
            // a location with a trailing backslash, is rejected.
            string[] runKeys = { HKLMShort + @"\" + RunKey, HKLMShort + @"\" + RunKey32, HKCUShort + @"\" + RunKey, HKCUShort + @"\" + RunKey32 };
            if (!runKeys.Any(k => string.Equals(k, change.Location, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException("Location is not a startup registry key.");
            }
        }

        /// <summary>
        /// The check and assignment happen under the lock, so concurrent callers create at most one
        /// session; later calls return the cached one.
        /// </summary>
        private static WmiSession GetWmiSession()
        {
            lock (sessionLock)
            {
                if (session == null)
                {
                    session = wmiService.Connect("127.0.0.1");
                }
            }

            return session;
        }

        /// <summary>
        /// Builds one UserInfo per local profile, without any items yet. It keeps ProfileList SIDs
        /// containing the given prefix whose NTUSER.DAT exists and whose name resolves. It then
        /// loads each hive to record whether the Run key exists and where the startup folder is.
        /// </summary>
        private static List<UserInfo> GetEmptyUserStartupItems()
        {
            List<UserInfo> userInfos = new List<UserInfo>();

            string[] allUsers = wmiService.EnumRegistryKeys(GetWmiSession(), RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList", false);
            foreach (var user in allUsers)
            {
                if (user.Contains("S-1-5-21-"))
                {
                    int userState = Convert.ToInt32(wmiService.GetDWORDRegistryValue(GetWmiSession(), RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList\" + user + @"\State", false));
                    var profilePath = wmiService.GetSZRegistryValue(GetWmiSession(), RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList\" + user + @"\ProfileImagePath", false);
                    // ProfileImagePath may contain environment variable references, which must be
                    // expanded before File.Exists can find NTUSER.DAT.
                    profilePath = Environment.ExpandEnvironmentVariables(profilePath);
                    if (System.IO.File.Exists(profilePath + @"\NTUSER.DAT"))
                    {
                        var userName = Tools.GetNameFromSID(user);
                        // A SID whose name cannot be resolved is skipped entirely and does not
                        // appear in the result.
                        if (!string.IsNullOrEmpty(userName))
                        {
                            UserInfo userInfo = new UserInfo() { UserName = userName, UserSID = user };
                            // The list of loaded hives is taken again for each user, because the
                            // previous user's hive may have been loaded and unloaded in the
                            // meantime.
                            string[] alreadyLoadedKeys = wmiService.EnumRegistryKeys(GetWmiSession(), RegistryHive.Users, "", false);
                            UserRegistryOperation uro;
                            // The callback runs only while the hive is available. When loading
                            // fails, HasRegistryKey and UserStartupFolder keep the values UserInfo
                            // was constructed with.
                            PerformRegistryOperation<object>(userInfo, alreadyLoadedKeys, (u, o) =>
                            {
                                var runKey = Registry.Users.OpenSubKey(u.UserSID + @"\SOFTWARE\Microsoft\Windows\CurrentVersion\Run", false);
                                userInfo.HasRegistryKey = runKey != null;
                                if (runKey != null)
                                {
                                    // Only whether the key exists is needed, so the handle is
                                    // closed before the hive can be unloaded.
                                    runKey.Close();
                                }
                                userInfo.UserStartupFolder = Registry.GetValue(@"HKEY_USERS\" + u.UserSID + @"\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", @"Startup", "").ToString();
                            }, null, out uro);
                            // The outcome is kept so that GetStartupItems can leave out users
                            // whose hive could not be read.
                            userInfo.UserRegistryOperation = uro;
                            userInfos.Add(userInfo);
                        }
                    }
                }
            }

            return userInfos;
        }

        /// <summary>
        /// Records a change as disabled. For a registry item it adds a record subkey under the
        /// disabled-items key; for a folder item it moves the file into the hidden subfolder of its
        /// startup folder. It does not remove the Run value itself; ExecuteChange does that
        /// afterwards.
        /// </summary>
        private static void AddToDisabledList(StartupItemModification change)
        {
            if (change.Location.StartsWith(HKCUShort) || change.Location.StartsWith(HKLMShort))
            {
                bool alreadyDisabled = false;

                // Registry key
                RegistryKey metadataReg = Registry.LocalMachine.OpenSubKey(DisabledStartupItemsKey, true);
                // The key is opened for writing and created if it does not exist yet, so the first
                // item disabled on a machine also creates it.
                if (metadataReg == null)
                {
                    metadataReg = Registry.LocalMachine.CreateSubKey(DisabledStartupItemsKey);
                }

                var subKeyNames = metadataReg.GetSubKeyNames();
                foreach (var subKeyName in subKeyNames)
                {
                    RegistryKey key = metadataReg.OpenSubKey(subKeyName);
                    var curCommand = key.GetValue(@"command").ToString();
                    // A record counts as the same item when both sides agree on HKLM versus not,
                    // and the commands are equal. Records hold no SID, so a command already
                    // disabled for one user also counts as disabled for any other user.
                    if ((key.GetValue(@"hkey").ToString() == HKLMShort) == change.Location.Contains(HKLMShort) &&
                        curCommand == change.Command)
                    {
                        alreadyDisabled = true;
                        break;
                    }
                }

                if (!alreadyDisabled)
                {
                    // Ok, we'll accept this value as the key
                    FileVersionInfo info = GetFileVersionInfo(change.Command);

                    // An item whose file cannot be resolved is recorded under its Run value name.
                    if (info != null || !String.IsNullOrEmpty(change.CommandExe))
                    {
                        // The record is named after the product name when the executable resolves,
                        // and otherwise after CommandExe, the Run value name.
                        string key = info != null ? info.ProductName : change.CommandExe;
                        string newKeyName = key;
                        int suffix = 1;
                        // Name clashes get a numeric suffix starting at 2, compared without case.
                        // If "App" exists the record becomes "App (2)", and if that exists too,
                        // "App (3)".
                        while (subKeyNames.Contains(newKeyName, StringComparer.OrdinalIgnoreCase))
                        {
                            suffix++;
                            newKeyName = key + " (" + suffix + ")";
                        }
                        RegistryKey newKey = metadataReg.CreateSubKey(newKeyName);

                        // The current local time is stored as separate DWORD values, one per
                        // component.
                        DateTime currentTime = DateTime.Now;

                        newKey.SetValue(@"SECOND", currentTime.Second, RegistryValueKind.DWord);
                        newKey.SetValue(@"MINUTE", currentTime.Minute, RegistryValueKind.DWord);
                        newKey.SetValue(@"HOUR", currentTime.Hour, RegistryValueKind.DWord);
                        newKey.SetValue(@"DAY", currentTime.Day, RegistryValueKind.DWord);
                        newKey.SetValue(@"MONTH", currentTime.Month, RegistryValueKind.DWord);
                        newKey.SetValue(@"YEAR", currentTime.Year, RegistryValueKind.DWord);
                        newKey.SetValue(@"command", change.Command, RegistryValueKind.String);
                        newKey.SetValue(@"inimapping", "0", RegistryValueKind.String);
                        // item stores the base name without any suffix, so several records may
                        // share the same item value.
                        newKey.SetValue(@"item", key, RegistryValueKind.String);

                        // Only HKLM or HKCU is stored, never the SID; this is why GetStartupItems
                        // copies user-specific records onto every user.
                        if (String.IsNullOrEmpty(change.UserSID))
                        {
                            // Local Machine
                            newKey.SetValue(@"hkey", HKLMShort, RegistryValueKind.String);
                        }
                        else
                        {
                            // Current User
                            newKey.SetValue(@"hkey", HKCUShort, RegistryValueKind.String);
                        }
                        // The prefix is removed, so "HKCU\SOFTWARE\...\Run" is stored as
                        // "SOFTWARE\...\Run". GetAllDisabledStartupItems rebuilds Location as hkey
                        // + "\" + key.
                        string strippedLocation = change.Location.Replace(@"HKLM\", "").Replace(@"HKCU\", "");
                        newKey.SetValue(@"key", strippedLocation, RegistryValueKind.String);
                    }
                    else
                    {
                        // Thrown before any write, so ModifyStartupItems records the change as
                        // failed and the Run value is not deleted.
                        throw new InvalidOperationException("The startup item executable could not be resolved.");
                    }
                }
            }
            else
            {
                // Startup folder item

                // Ideally if we could store this in the HKLM Disabled registry we would,
                // but because it's not a registry item we need to store this in the HKLM Startup folder item's LANRITORDisabled folder for it to apply to users (since Common startup folder)

                string shortcutName = change.ShortcutName;
                string location = change.Location;
                // The subfolder is created once per startup folder and marked Hidden. A failure to
                // set the attribute is ignored, and the folder is still used.
                string disabledFolderPath = System.IO.Path.Combine(location, LANRITORDisabledFolderName);
                if (!System.IO.Directory.Exists(disabledFolderPath))
                {
                    System.IO.Directory.CreateDirectory(disabledFolderPath);

                    // Hide this folder
                    try { System.IO.File.SetAttributes(disabledFolderPath, System.IO.File.GetAttributes(disabledFolderPath) | System.IO.FileAttributes.Hidden); } catch { }
                }

                string pathToMove = System.IO.Path.Combine(location, shortcutName);
                string newLocation = System.IO.Path.Combine(disabledFolderPath, shortcutName);

                // The move happens only when the file exists and the disabled folder has no file
                // of that name. If a file of that name is already there, the original stays in
                // place and ExecuteChange then deletes it from the startup folder.
                if (System.IO.File.Exists(pathToMove))
                {
                    if (!System.IO.File.Exists(newLocation))
                    {
                        System.IO.File.Move(pathToMove, newLocation);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the disabled state of an item being enabled. For HKLM locations it deletes the
        /// first record with hkey HKLM and the same command. For folder items it deletes the file's
        /// copy in the hidden subfolder. HKCU records are left unchanged.
        /// </summary>
        private static void RemoveFromDisabledList(StartupItemModification change)
        {
            if (change.Location.StartsWith(HKLMShort))
            {
                // Local Machine
                RegistryKey disabledReg = Registry.LocalMachine.OpenSubKey(DisabledStartupItemsKey, true);
                var subKeyNames = disabledReg.GetSubKeyNames();
                foreach (var subKeyName in subKeyNames)
                {
                    RegistryKey key = disabledReg.OpenSubKey(subKeyName);
                    var curCommand = key.GetValue(@"command").ToString();
                    var curHKey = key.GetValue(@"hkey").ToString();
                    // Only the first matching record is deleted, because of the break.
                    if (curHKey == HKLMShort && curCommand == change.Command)
                    {
                        disabledReg.DeleteSubKey(subKeyName);
                        break;
                    }
                }
            }
            else if (!change.Location.StartsWith(HKCUShort))
            {
                // Startup folder item

                string shortcutName = change.ShortcutName;
                if (change.ShortcutName.EndsWith(@".lnk"))
                {
                    shortcutName = change.CommandExe + ".lnk";
                    if (!String.IsNullOrEmpty(change.ShortcutName))
                    {
                        shortcutName = change.ShortcutName;
                    }
                }

                // Remove the shortcut from the LANRITORDisabled folder
                string location = change.Location;
                string disabledFolderPath = System.IO.Path.Combine(location, LANRITORDisabledFolderName);
                // For a .lnk item, ExecuteChange has just recreated the shortcut in the startup
                // folder, so the old copy here is deleted. For other files, ExecuteChange moved
                // the file back out, so usually nothing is left to delete.
                if (System.IO.Directory.Exists(disabledFolderPath))
                {
                    string pathToRemove = System.IO.Path.Combine(disabledFolderPath, shortcutName);
                    if (System.IO.File.Exists(pathToRemove))
                    {
                        // GetFiles counts only files, and Directory.Delete without recursion
                        // deletes only an empty folder, so the hidden folder is removed once its
                        // last file is gone.
                        System.IO.File.Delete(pathToRemove);

                        // Delete the LANRITORDisabled folder, if it's empty
                        if (new System.IO.DirectoryInfo(disabledFolderPath).GetFiles().Count() == 0)
                        {
                            System.IO.Directory.Delete(disabledFolderPath); ;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used as the callback for PerformRegistryOperation, so it runs only while the user's hive
        /// is loaded. Each user it reaches gets a list entry, even one with no Run key.
        /// </summary>
        private static void GetStartupItemsForUser(UserInfo userInfo, Dictionary<UserInfo, List<StartupItemMetadata>> startupItems)
        {
            if (!startupItems.ContainsKey(userInfo))
            {
                startupItems.Add(userInfo, new List<StartupItemMetadata>());
            }
            if (userInfo.HasRegistryKey)
            {
                // Read through HKEY_USERS\SID. GetStartupItems parses the SID back out of the key
                // name and reports the location as HKCU.
                RegistryKey runKey = Registry.Users.OpenSubKey(userInfo.UserSID + @"\SOFTWARE\Microsoft\Windows\CurrentVersion\Run", false);
                if (runKey != null)
                {
                    var userStartupItems = GetStartupItems(runKey);
                    foreach (var item in userStartupItems)
                    {
                        startupItems[userInfo].Add(item);
                    }
                    runKey.Close();
                }
            }
        }

        /// <summary>
        /// Same pattern as GetStartupItemsForUser, but for the user's startup folder, whose path is
        /// read from the hive while it is loaded.
        /// </summary>
        private static void GetStartupItemsForUserInStartupFolder(UserInfo userInfo, Dictionary<UserInfo, List<StartupItemMetadata>> startupItems)
        {
            if (!startupItems.ContainsKey(userInfo))
            {
                startupItems.Add(userInfo, new List<StartupItemMetadata>());
            }

            if (userInfo.HasStartupFolder)
            {
                var startupFolderPath = Registry.GetValue(@"HKEY_USERS\" + userInfo.UserSID + @"\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", @"Startup", "").ToString();
                startupItems[userInfo].AddRange(GetStartupItemsFromStartupFolderPath(startupFolderPath, userInfo));
            }
        }

        /// <summary>
        /// Lists the hidden subfolder of the user's startup folder and marks every file found as
        /// disabled.
        /// </summary>
        private static void GetDisabledStartupItemsForUserInStartupFolder(UserInfo userInfo, Dictionary<UserInfo, List<StartupItemMetadata>> startupItems)
        {
            if (!startupItems.ContainsKey(userInfo))
            {
                startupItems.Add(userInfo, new List<StartupItemMetadata>());
            }

            if (userInfo.HasStartupFolder)
            {
                var disabledItems = GetStartupItemsFromStartupFolderPath(System.IO.Path.Combine(Registry.GetValue(@"HKEY_USERS\" + userInfo.UserSID + @"\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", @"Startup", "").ToString(), LANRITORDisabledFolderName), userInfo);
                foreach (var item in disabledItems)
                {
                    item.Disabled = true;
                    // The subfolder name is removed from Location, so
                    // "...\Startup\LANRITORDisabled" becomes "...\Startup". The item then carries
                    // the same location that enabling it needs.
                    item.Location = item.Location.Replace(@"\" + LANRITORDisabledFolderName, "");
                }
                startupItems[userInfo].AddRange(disabledItems);
            }
        }

        /// <summary>
        /// Applies a change. For a user change it runs inside the PerformRegistryOperation
        /// callback, so HKEY_USERS\SID is available. Registry items are written or deleted by
        /// value; folder items are created, moved back or deleted as files.
        /// </summary>
        private static void ExecuteChange(StartupItemModification change)
        {
            if (change.Enable)
            {
                // Registry Items
                if (change.Location.StartsWith(HKCUShort) || change.Location.StartsWith(HKLMShort))
                {
                    var completeRunKey = "";
                    if (!String.IsNullOrEmpty(change.UserSID))
                    {
                        // Location "HKCU\SOFTWARE\...\Run" with SID "S-X" becomes
                        // "HKEY_USERS\S-X\SOFTWARE\...\Run"; removing "HKCU" leaves the leading
                        // backslash in place.
                        completeRunKey = change.Location.Replace(HKCUShort, "");
                        completeRunKey = @"HKEY_USERS\" + change.UserSID + completeRunKey;
                    }
                    else
                    {
                        completeRunKey = change.Location.Replace(HKLMShort, "");
                        // "HKLM\SOFTWARE\...\Run" becomes "HKEY_LOCAL_MACHINE\SOFTWARE\...\Run".
                        completeRunKey = HKLMLong + completeRunKey;
                    }

                    // The Run value is named CommandExe and holds Command as a string;
                    // Registry.SetValue creates the key if it is missing.
                    Registry.SetValue(completeRunKey, change.CommandExe, change.Command);
                }
                else
                {
                    // Startup Folder Items
                    if (change.ShortcutName.EndsWith(@".lnk"))
                    {
                        #region .lnk file

                        // The shortcut name defaults to CommandExe plus ".lnk", but a non-empty
                        // ShortcutName takes precedence.
                        var shortcutName = change.CommandExe + ".lnk";
                        if (!String.IsNullOrEmpty(change.ShortcutName))
                        {
                            shortcutName = change.ShortcutName;
                        }
                        var location = change.Location;
                        var newCommand = change.Command;
                        var exe = newCommand;
                        // Only a command containing " \" is split with GetExeFilePath; otherwise
                        // the whole command becomes the target path with empty arguments. For
                        // example, Command "C:\Tools\app.exe" gives target "C:\Tools\app.exe" and
                        // no arguments.
                        if (newCommand.Contains(" \\"))
                        {
                            exe = newCommand.GetExeFilePath();
                        }
                        // The arguments are the command with the executable path removed, so any
                        // leading space stays in place.
                        var args = newCommand.Replace(exe, "");
                        var workingDirectory = System.IO.Path.GetDirectoryName(exe);

                        IWshRuntimeLibrary.WshShell wsh = new IWshRuntimeLibrary.WshShell();
                        // CreateShortcut returns a shortcut object for that path, and Save writes
                        // it to disk, replacing any existing file of that name.
                        IWshRuntimeLibrary.IWshShortcut shell = (IWshRuntimeLibrary.IWshShortcut)wsh.CreateShortcut(System.IO.Path.Combine(location, shortcutName));
                        shell.Arguments = args;
                        shell.TargetPath = exe;
                        shell.WorkingDirectory = workingDirectory;
                        shell.Save();

                        #endregion

                    }
                    else
                    {
                        #region all other file types

                        // Move the item back from the LANRITORDisabled folder into the startup folder

                        string shortcutName = change.ShortcutName;
                        string location = change.Location;
                        string startupFolderPath = System.IO.Path.Combine(location, shortcutName);
                        string disabledFolderPath = System.IO.Path.Combine(location, LANRITORDisabledFolderName);
                        // The file is moved back only when it exists in the hidden subfolder;
                        // otherwise nothing changes. File.Move throws if the startup folder
                        // already has a file of that name, which fails the change.
                        if (System.IO.Directory.Exists(disabledFolderPath))
                        {
                            disabledFolderPath = System.IO.Path.Combine(disabledFolderPath, shortcutName);

                            if (System.IO.File.Exists(disabledFolderPath))
                            {
                                System.IO.File.Move(disabledFolderPath, startupFolderPath);
                            }
                        }

                        #endregion
                    }
                }
            }
            else
            {
                // Registry items
                if (change.Location.StartsWith(HKCUShort) || change.Location.StartsWith(HKLMShort))
                {
                    RegistryKey key = null;

                    if (!String.IsNullOrEmpty(change.UserSID))
                    {
                        var disabledReg = change.Location.Replace(HKCUShort, "");
                        disabledReg = change.UserSID + disabledReg;
                        // The user's Run key is opened writable through HKEY_USERS\SID, which
                        // PerformRegistryOperation has made available.
                        key = Registry.Users.OpenSubKey(disabledReg, true);
                    }
                    else
                    {
                        var disabledReg = change.Location.Replace(@"HKLM\", "");
                        key = Registry.LocalMachine.OpenSubKey(disabledReg, true);
                    }

                    foreach (var valueName in key.GetValueNames())
                    {
                        // Match
                        var command = (string)key.GetValue(valueName);
                        // Each stored command is normalized the same way GetStartupItems built
                        // Command (double spaces collapsed, then GetExpandedCommand), so a command
                        // taken from the listing matches. Only the first matching value is
                        // deleted; if none matches, nothing changes.
                        if (command.Replace(@"  ", " ").GetExpandedCommand() == change.Command)
                        {
                            key.DeleteValue(valueName);
                            break;
                        }
                    }
                }
                else
                {
                    var shortcutName = change.ShortcutName;

                    var filePath = System.IO.Path.Combine(change.Location, shortcutName);
                    try
                    {
                        // File.Delete does not throw for a missing file. Any other failure is
                        // rethrown only if the file is still there afterwards.
                        System.IO.File.Delete(filePath);
                    }
                    catch (Exception)
                    {
                        if (System.IO.File.Exists(filePath))
                        {
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs operation while the user's hive is mounted under HKEY_USERS\SID, loading it from
        /// NTUSER.DAT and unloading it afterwards when it was not mounted already. The outcome
        /// tells the caller whether operation ran: already loaded or load success mean it ran;
        /// failure or a missing profile mean it did not.
        /// </summary>
        private static void PerformRegistryOperation<T>(UserInfo userInfo, string[] alreadyLoadedKeys, Action<UserInfo, T> operation, T parameter, out UserRegistryOperation userRegistryOperation)
        {
            userRegistryOperation = UserRegistryOperation.ProfileAlreadyLoaded;
            // A hive already in the snapshot is used as it is, and is neither loaded nor unloaded
            // here.
            if (alreadyLoadedKeys.Contains(userInfo.UserSID))
            {
                operation(userInfo, parameter);
                return;
            }

            // The hive file path is built from the profile path, with environment variables
            // expanded, plus "\NTUSER.DAT".
            var profilePath = wmiService.GetSZRegistryValue(GetWmiSession(), RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList\" + userInfo.UserSID + @"\ProfileImagePath", false);
            profilePath = Environment.ExpandEnvironmentVariables(profilePath);
            profilePath += @"\NTUSER.DAT";
            if (System.IO.File.Exists(profilePath))
            {
                // Enable some permissions
                try
                {
                    // Loading and unloading hives needs these privileges. A failure here is
                    // ignored, and RegLoadKey below reports whether loading worked.
                    Win32API.GrantBackupAndRestorePrivileges();
                }
                catch (Exception ex)
                {
                    // Just try it
                }

                bool canSetValue = false;
                // The hive file is mounted under the SID name; a return value of 0 means it was
                // loaded.
                if (Win32API.RegLoadKey((uint)0x80000003L, userInfo.UserSID, profilePath) == 0)
                {
                    // Load was successful
                    canSetValue = true;
                    operation(userInfo, parameter);

                }
                else
                {
                    // maybe they weren't logged in at this point
                    alreadyLoadedKeys = wmiService.EnumRegistryKeys(GetWmiSession(), RegistryHive.Users, "", false);
                    // Loading can fail because the hive was mounted after the snapshot was taken.
                    // If a fresh enumeration now shows the SID, operation runs on that mounted
                    // hive.
                    canSetValue = alreadyLoadedKeys.Contains(userInfo.UserSID);
                    if (canSetValue)
                    {
                        canSetValue = true;
                        operation(userInfo, parameter);
                    }
                }

                if (canSetValue)
                {
                    // Success is reported whenever operation ran, whether this method loaded the
                    // hive or found it loaded.
                    userRegistryOperation = UserRegistryOperation.ProfileLoadingSuccess;

                    // Unloading fails while the hive is in use, for example when the user is
                    // logged in; the outcome still stays ProfileLoadingSuccess.
                    if (Win32API.RegUnLoadKey((uint)0x80000003L, userInfo.UserSID) != 0)
                    {
                        // This will fail if the user is logged in
                        alreadyLoadedKeys = wmiService.EnumRegistryKeys(GetWmiSession(), RegistryHive.Users, "", false);
                        canSetValue = alreadyLoadedKeys.Contains(userInfo.UserSID);
                    }
                }
                else
                {
                    // Neither loading worked nor the hive appeared, so operation never ran.
                    userRegistryOperation = UserRegistryOperation.ProfileLoadingFailure;
                }
            }
            else
            {
                // No NTUSER.DAT at the profile path, so operation never ran.
                userRegistryOperation = UserRegistryOperation.ProfileNoLongerExists;
            }
        }


        /// <summary>
        /// Turns each value of a Run key into an item. Name and manufacturer come from the
        /// executable's version info when it resolves. For keys under HKEY_USERS, the SID is parsed
        /// from the key name and the location is rewritten as HKCU.
        /// </summary>
        private static List<StartupItemMetadata> GetStartupItems(RegistryKey runKey)
        {
            List<StartupItemMetadata> startupItems = new List<StartupItemMetadata>();

            var runValues = runKey.GetValueNames();
            foreach (var valueName in runValues)
            {
                var rawCommand = runKey.GetValue(valueName).ToString();
                // A single pass, so four spaces in a row become two, not one.
                rawCommand = rawCommand.Replace(@"  ", " ");
                FileVersionInfo info = null;
                if (!string.IsNullOrEmpty(rawCommand))
                {
                    info = GetFileVersionInfo(rawCommand);
                }

                var startupItem = new StartupItemMetadata();
                // A value named "Updater" whose executable has FileDescription "App Updater" gets
                // Name "App Updater". If the executable cannot be found, the Name is "Updater".
                startupItem.Name = info == null ? valueName : info.FileDescription;
                startupItem.Manufacturer = info == null ? "" : info.CompanyName;
                startupItem.Command = rawCommand.GetExpandedCommand();

                #region Determine location/user

                string location = runKey.Name;
                // "HKEY_LOCAL_MACHINE\SOFTWARE\...\Run" becomes "HKLM\SOFTWARE\...\Run", one of
                // the forms VerifyRegistryItem accepts.
                startupItem.Location = location.Replace(HKLMLong, HKLMShort);
                string usersString = "HKEY_USERS";
                // For loaded users the format is HKEY_USERS\<userSID>\SOFTWARE\...
                if (location.Contains(usersString))
                {
                    // The SID sits between "HKEY_USERS\" and "\SOFTWARE". For
                    // "HKEY_USERS\S-X\SOFTWARE\...", the start is 10 + 1 = 11 and "SOFTWARE"
                    // begins at 15, so the length is 15 - 12 = 3, giving "S-X".
                    var sid = location.Substring(usersString.Length + 1, location.IndexOf("SOFTWARE") - usersString.Length - 2);
                    startupItem.UserName = Tools.GetNameFromSID(sid);
                    if (!string.IsNullOrEmpty(startupItem.UserName))
                    {
                        startupItem.UserSID = sid;
                        location = location.Remove(0, location.IndexOf("SOFTWARE"));
                        startupItem.Location = @"HKCU\" + location;
                    }
                    else
                    {
                        // Items whose SID does not resolve to a user name are dropped.
                        startupItem = null;
                    }
                }

                #endregion

                if (startupItem != null)
                {
                    startupItems.Add(startupItem);
                }
            }

            return startupItems;
        }

        /// <summary>
        /// Reads every user's Run values, loading each hive in turn. Users whose hive cannot be
        /// made available get no dictionary entry, and the outcome per user is not kept.
        /// </summary>
        private static Dictionary<UserInfo, List<StartupItemMetadata>> GetUserStartupItems(List<UserInfo> userInfos)
        {
            Dictionary<UserInfo, List<StartupItemMetadata>> userStartupItems = new Dictionary<UserInfo, List<StartupItemMetadata>>();

            string[] alreadyLoadedKeys = wmiService.EnumRegistryKeys(GetWmiSession(), RegistryHive.Users, "", false);

            foreach (var userInfo in userInfos)
            {
                UserRegistryOperation uro;
                PerformRegistryOperation(userInfo, alreadyLoadedKeys, GetStartupItemsForUser, userStartupItems, out uro);
            }

            return userStartupItems;
        }

        private static List<StartupItemMetadata> GetStartupItemsFromStartupFolder(bool disabled)
        {
            List<StartupItemMetadata> startupItems = new List<StartupItemMetadata>();

            // The common startup folder path from the machine's Shell Folders key; for disabled
            // items, its hidden subfolder is listed instead.
            var startupFolderPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", @"Common Startup", "").ToString();
            if (disabled)
            {
                startupFolderPath = System.IO.Path.Combine(startupFolderPath, LANRITORDisabledFolderName);
            }
            // Passing null leaves the items without a user name or SID.
            startupItems = GetStartupItemsFromStartupFolderPath(startupFolderPath, null);
            if (disabled)
            {
                foreach (var item in startupItems)
                {
                    item.Disabled = true;
                    // Reports the enabled folder as the location, in the same way as for user
                    // folders.
                    item.Location = item.Location.Replace(@"\" + LANRITORDisabledFolderName, "");
                }
            }

            return startupItems;
        }

        /// <summary>
        /// Same loading pattern as GetUserStartupItems, collecting the files in each user's startup
        /// folder.
        /// </summary>
        private static Dictionary<UserInfo, List<StartupItemMetadata>> GetStartupItemsFromUserStartupFolders(List<UserInfo> userInfos)
        {
            Dictionary<UserInfo, List<StartupItemMetadata>> userStartupItems = new Dictionary<UserInfo, List<StartupItemMetadata>>();

            string[] alreadyLoadedKeys = wmiService.EnumRegistryKeys(GetWmiSession(), RegistryHive.Users, "", false);

            foreach (var userInfo in userInfos)
            {
                UserRegistryOperation uro;
                PerformRegistryOperation(userInfo, alreadyLoadedKeys, GetStartupItemsForUserInStartupFolder, userStartupItems, out uro);
            }

            return userStartupItems;
        }

        /// <summary>
        /// Collects disabled startup-folder items from three sources: the startupfolder registry
        /// key, the hidden subfolder of the common startup folder, and each user's hidden
        /// subfolder. The users' hives are loaded in turn.
        /// </summary>
        private static List<StartupItemMetadata> GetAllDisabledStartupItemsFromAllStartupFolders(List<UserInfo> userInfos)
        {
            List<StartupItemMetadata> disabledItems = new List<StartupItemMetadata>();

            RegistryKey runKey = Registry.LocalMachine.OpenSubKey(DisabledStartupFolderItemsKey, false);
            if (runKey != null)
            {
                // Registry Disabled items
                var disabledSubKeys = runKey.GetSubKeyNames();
                foreach (var subKeyName in disabledSubKeys)
                {
                    RegistryKey cmdKey = runKey.OpenSubKey(subKeyName);
                    string rawCommand = cmdKey.GetValue(@"command").ToString();
                    rawCommand = rawCommand.Replace(@"  ", " ");

                    FileVersionInfo info = GetFileVersionInfo(rawCommand);

                    var startupItem = new StartupItemMetadata();
                    // Unlike enabled Run items, an unresolved executable leaves Name empty rather
                    // than using the subkey name.
                    startupItem.Name = info == null ? "" : info.FileDescription;
                    startupItem.Manufacturer = info == null ? "" : info.CompanyName;
                    startupItem.Command = rawCommand.GetExpandedCommand();
                    // Location is the folder that holds the path value recorded in the subkey.
                    startupItem.Location = System.IO.Path.GetDirectoryName(cmdKey.GetValue(@"path").ToString());
                    startupItem.Disabled = true;

                    disabledItems.Add(startupItem);
                }
            }

            // Local Machine items
            List<StartupItemMetadata> startupFolderItems = GetStartupItemsFromStartupFolder(true);
            disabledItems.AddRange(startupFolderItems);

            // User items
            Dictionary<UserInfo, List<StartupItemMetadata>> userStartupItems = new Dictionary<UserInfo, List<StartupItemMetadata>>();
            string[] alreadyLoadedKeys = wmiService.EnumRegistryKeys(GetWmiSession(), RegistryHive.Users, "", false);
            foreach (var userInfo in userInfos)
            {
                UserRegistryOperation uro;
                // The dictionary only collects the lists; users whose hive cannot be loaded
                // contribute nothing.
                PerformRegistryOperation(userInfo, alreadyLoadedKeys, GetDisabledStartupItemsForUserInStartupFolder, userStartupItems, out uro);
            }

            foreach (var item in userStartupItems)
            {
                disabledItems.AddRange(item.Value);
            }

            return disabledItems;
        }

        /// <summary>
        /// Reads back the records written by AddToDisabledList, one item per subkey, each marked
        /// disabled. No user name or SID is set; GetStartupItems attaches those when it copies
        /// user-specific records.
        /// </summary>
        private static List<StartupItemMetadata> GetAllDisabledStartupItems()
        {
            List<StartupItemMetadata> disabledItems = new List<StartupItemMetadata>();

            RegistryKey runKey = Registry.LocalMachine.OpenSubKey(DisabledStartupItemsKey, false);
            if (runKey != null)
            {
                // Registry Disabled items
                var disabledSubKeys = runKey.GetSubKeyNames();
                foreach (var subKeyName in disabledSubKeys)
                {
                    RegistryKey cmdKey = runKey.OpenSubKey(subKeyName);
                    string rawCommand = cmdKey.GetValue(@"command").ToString();
                    rawCommand = rawCommand.Replace(@"  ", " ");

                    FileVersionInfo info = GetFileVersionInfo(rawCommand);

                    var startupItem = new StartupItemMetadata();
                    startupItem.Name = info == null ? "" : info.FileDescription;
                    startupItem.Manufacturer = info == null ? "" : info.CompanyName;
                    startupItem.Command = rawCommand.GetExpandedCommand();
                    // hkey "HKCU" and key "SOFTWARE\...\Run" give "HKCU\SOFTWARE\...\Run", the
                    // Location form AddToDisabledList started from.
                    startupItem.Location = cmdKey.GetValue(@"hkey") + @"\" + cmdKey.GetValue(@"key");
                    startupItem.Disabled = true;

                    disabledItems.Add(startupItem);
                }
            }

            return disabledItems;
        }

        /// <summary>
        /// Lists the top-level, non-hidden files in one folder. Shortcuts are resolved to their
        /// target and arguments; any other file is its own command. An empty or missing path gives
        /// an empty list.
        /// </summary>
        private static List<StartupItemMetadata> GetStartupItemsFromStartupFolderPath(string startupFolderPath, UserInfo userInfo)
        {
            List<StartupItemMetadata> startupItems = new List<StartupItemMetadata>();

            if (!String.IsNullOrEmpty(startupFolderPath))
            {
                if (System.IO.Directory.Exists(startupFolderPath))
                {
                    // GetFiles returns files only, so the hidden disabled subfolder is never
                    // listed here.
                    foreach (var file in new System.IO.DirectoryInfo(startupFolderPath).GetFiles("*.*", System.IO.SearchOption.TopDirectoryOnly))
                    {
                        if (!file.Attributes.HasFlag(System.IO.FileAttributes.Hidden))
                        {
                            // The extension comparison is case-sensitive, so a file ending in
                            // ".LNK" takes the plain-file branch.
                            if (file.Extension == ".lnk")
                            {
                                IWshRuntimeLibrary.WshShell wsh = new IWshRuntimeLibrary.WshShell();
                                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)wsh.CreateShortcut(file.FullName);

                                string targetPath = shortcut.TargetPath;
                                // If the target is missing, the same file name is tried in the
                                // working directory. A target "D:\old\app.exe" with working
                                // directory "C:\App" that holds app.exe becomes "C:\App\app.exe".
                                if (!System.IO.File.Exists(targetPath))
                                {
                                    if (System.IO.File.Exists(System.IO.Path.Combine(shortcut.WorkingDirectory, System.IO.Path.GetFileName(targetPath))))
                                    {
                                        targetPath = System.IO.Path.Combine(shortcut.WorkingDirectory, System.IO.Path.GetFileName(targetPath));
                                    }
                                }
                                string cmdKey = (targetPath + " " + shortcut.Arguments).Replace(@"  ", " ");

                                var startupItem = new StartupItemMetadata();
                                FileVersionInfo info = System.IO.File.Exists(targetPath) ? FileVersionInfo.GetVersionInfo(targetPath) : null;
                                // Case-sensitive check. For such targets, the shortcut's file name
                                // without ".lnk" is used, so "Notepad.lnk" gives "Notepad".
                                if (targetPath.Contains("System32"))
                                {
                                    startupItem.Name = System.IO.Path.GetFileName(shortcut.FullName).Replace(".lnk", "");
                                }
                                else
                                {
                                    // Empty when the target was not found, the file name when it
                                    // has no FileDescription, and otherwise the description.
                                    startupItem.Name = info == null ? "" : info.FileDescription == null ? file.Name : info.FileDescription;
                                }
                                startupItem.Manufacturer = info == null ? "" : info.CompanyName;
                                startupItem.Command = cmdKey.GetExpandedCommand();
                                startupItem.Location = startupFolderPath;
                                // The file name is returned so that a later change can find this
                                // file again in Location.
                                startupItem.ShortcutName = file.Name;
                                if (userInfo != null)
                                {
                                    startupItem.UserName = userInfo.UserName;
                                    startupItem.UserSID = userInfo.UserSID;
                                }

                                startupItems.Add(startupItem);
                            }
                            else
                            {
                                var startupItem = new StartupItemMetadata();
                                // A plain file is described by its own version info, and its full
                                // path is the command.
                                FileVersionInfo info = FileVersionInfo.GetVersionInfo(file.FullName);
                                startupItem.Name = info == null ? "" : info.FileDescription == null ? file.Name : info.FileDescription;
                                startupItem.Manufacturer = info == null ? "" : info.CompanyName;
                                startupItem.Command = file.FullName;
                                startupItem.Location = startupFolderPath;
                                startupItem.ShortcutName = file.Name;
                                if (userInfo != null)
                                {
                                    startupItem.UserName = userInfo.UserName;
                                    startupItem.UserSID = userInfo.UserSID;
                                }

                                startupItems.Add(startupItem);
                            }
                        }
                    }
                }
            }

            return startupItems;
        }

        /// <summary>
        /// Resolves a command line to its executable's version info. Environment variables are
        /// expanded before GetExeFilePath extracts the path, so "%ProgramFiles%\App\app.exe -min"
        /// is checked as an expanded path. Returns null when no path is found or the file does not
        /// exist.
        /// </summary>
        private static FileVersionInfo GetFileVersionInfo(string rawCommand)
        {
            rawCommand = Environment.ExpandEnvironmentVariables(rawCommand);

            var exeFile = rawCommand.GetExeFilePath();
            if (String.IsNullOrEmpty(exeFile))
            {
                return null;
            }

            if (!System.IO.File.Exists(exeFile))
            {
                return null;
            }

            return FileVersionInfo.GetVersionInfo(exeFile);
        }
    }
}
