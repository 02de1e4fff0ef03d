/*
 * Serves a WCF service that lets remote callers browse, edit, export, import and search the
 * registry of the machine it runs on, and reports results and errors through OperationResult
 * objects. Paths are strings made of a hive short form followed by backslash-separated key names,
 * and "Root" marks a synthetic node above the hives. Reads, writes, creation and deletion go
 * through a WMI provider over one lazily opened local session. Export, import, key rename and
 * search instead run regedit.exe against temporary .reg files in the current directory. Key rename
 * exports, rewrites and reimports the key and then deletes the old one, while value rename creates
 * a copy and then deletes the original.
 */
using LANRITOR.NetworkTools.Wmi;
using LANRITOR.ManagementTools.Entities;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using LANRITOR.ManagementTools.Server.Common;
using Microsoft.Win32;
using System.Management;
using System.ServiceModel;
using System.Security.Principal;
using System.DirectoryServices.AccountManagement;
using System.Security.Permissions;

namespace LANRITOR.ManagementTools.Server.RegistryEditor
{
    /// <summary>
    /// Exceptions that escape a method reach the caller as faults that carry exception details.
    /// Every public method except GetRootKey and Find catches its own exceptions and reports them
    /// through SetError instead.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class RegistryEditorService : IRegistryEditorService
    {
        #region Member Variables

        /// <summary>
        /// Every registry call in this class goes through this provider, always paired with the
        /// session from GetWmiSession.
        /// </summary>
        private DefaultWmiProvider wmiService = new DefaultWmiProvider();
        private ManagementScope scope = new ManagementScope();
        /// <summary>
        /// Stays null until the first GetWmiSession call opens it, then is reused for the life of
        /// this instance.
        /// </summary>
        private WmiSession session;

        #endregion Member Variables


        #region Public Methods

        [CurrentUserPrincipalPermission(SecurityAction.Demand)]
        public OperationResult GetRootKey()
        {
            // The synthetic top node allows no edits. Its Path "Root" is the sentinel that
            // GetChildKeys, GetValues, CreateKey, DeleteKey and the other methods check for.
            RegKey key = new RegKey();
            key.Name = "Computer";
            key.CanDelete = false;
            key.CanCopyName = false;
            key.CanCreateChild = false;
            key.CanRename = false;
            key.Path = "Root";

            return new OperationResult() { Succeeded = true, ReturnValue = key };
        }

        [CurrentUserPrincipalPermission(SecurityAction.Demand)]
        public OperationResult GetChildKeys(string parentKeyPath)
        {
            OperationResult result = new OperationResult() { Succeeded = true };

            // The result starts as a success, so only SetError calls turn it into a failure.
            if (IsNullOrWhiteSpace(parentKeyPath))
                result.SetError("Invalid parent key path specified.");
            else
            {
                try
                {
                    List<RegKey> keys = new List<RegKey>();

                    // Listing "Root" needs no WMI call. It returns exactly four hive nodes, which
                    // may get children but cannot be renamed or deleted.
                    if (parentKeyPath == "Root")
                    {
                        keys.Add(new RegKey() { 
                            Name = RegistryEditorServiceExtensions.GetDescription(RegistryHive.ClassesRoot), 
                            CanDelete = false,
                            CanCreateChild = true,
                            CanRename = false,
                            CanCopyName = true,
                            Path = RegistryEditorServiceExtensions.GetShortForm(RegistryHive.ClassesRoot)
                        });

                        keys.Add(new RegKey() { 
                            Name = RegistryEditorServiceExtensions.GetDescription(RegistryHive.LocalMachine), 
                            CanDelete = false,
                            CanCreateChild = true,
                            CanRename = false,
                            CanCopyName = true,
                            Path = RegistryEditorServiceExtensions.GetShortForm(RegistryHive.LocalMachine)
                        });

                        keys.Add(new RegKey() { 
                            Name = RegistryEditorServiceExtensions.GetDescription(RegistryHive.Users), 
                            CanDelete = false,
                            CanCreateChild = true,
                            CanRename = false,
                            CanCopyName = true,
                            Path = RegistryEditorServiceExtensions.GetShortForm(RegistryHive.Users)
                        });

                        keys.Add(new RegKey() { 
                            Name = RegistryEditorServiceExtensions.GetDescription(RegistryHive.CurrentConfig), 
                            CanDelete = false,
                            CanCreateChild = true,
                            CanRename = false,
                            CanCopyName = true,
                            Path = RegistryEditorServiceExtensions.GetShortForm(RegistryHive.CurrentConfig)
                        });
                    }
                    else
                    {
                        // Below the top level, the path is split into its hive and the remainder.
                        // For a hive itself, such as the short form of Users alone, the remainder
                        // is blank, and the provider then enumerates the hive's top-level keys.
                        RegistryHive hive = RegistryEditorServiceExtensions.GetHive(parentKeyPath);
                        string pathWithoutHive = RegistryEditorServiceExtensions.GetPathWithoutHive(parentKeyPath);
                        string[] keyNames = wmiService.EnumRegistryKeys(GetWmiSession(), hive, pathWithoutHive, false);

                        // When the provider returns null, keys keeps the empty list created above,
                        // so a key with no children still succeeds.
                        if (keyNames != null)
                        {
                            keys = keyNames.Select<string, RegKey>((k) =>
                            {
                                RegKey key = new RegKey();

                                // Only the top-level keys of the Users hive get a display name
                                // with the profile's user appended. The Path below still uses the
                                // raw key name, so later calls stay valid.
                                key.Name = (hive == RegistryHive.Users && IsNullOrWhiteSpace(pathWithoutHive)) ? GetUserKeyName(k) : k;
                                key.CanDelete = true;
                                key.CanCopyName = true;
                                key.CanCreateChild = true;
                                key.CanRename = true;
                                // Child paths are rebuilt with the hive short form. A hive parent
                                // gives "short\\child", and a deeper parent gives
                                // "short\\sub\\path\\child". Either path can be passed straight
                                // back to this method.
                                key.Path = IsNullOrWhiteSpace(pathWithoutHive) ? (String.Join("\\", new string[] { RegistryEditorServiceExtensions.GetShortForm(hive), k })) : (String.Join("\\", new string[] { RegistryEditorServiceExtensions.GetShortForm(hive), pathWithoutHive, k }));

                                return key;
                            }).ToList();
                        }
                    }

                    result.ReturnValue = keys;
                }
                catch (Exception e)
                {
                    // SetError takes the caught exception along with the message, so the caller
                    // receives both.
                    result.SetError("Failed to retrieve child keys.", e);
                }
            }

            return result;
        }

        [CurrentUserPrincipalPermission(SecurityAction.Demand)]
        public OperationResult GetValues(string keyPath)
        {
            OperationResult result = new OperationResult() { Succeeded = true };

            if (IsNullOrWhiteSpace(keyPath))
                result.SetError("Invalid key path specified.");
            else
            {
                try
                {
                    List<RegValue> values = new List<RegValue>();

                    // "Root" has no values of its own, so it returns an empty list with success.
                    if (keyPath != "Root")
                    {
                        RegistryHive hive = RegistryEditorServiceExtensions.GetHive(keyPath);
                        string pathWithoutHive = RegistryEditorServiceExtensions.GetPathWithoutHive(keyPath);
                        // The map pairs each value name with a numeric type code. The default
                        // value appears under the empty name "".
                        var valueMap = wmiService.EnumRegistryValuesAndTypes(GetWmiSession(), hive, pathWithoutHive, false);

                        if (valueMap != null)
                        {
                            foreach (var pair in valueMap)
                            {
                                string valueName = pair.Key;
                                // The provider's type code is cast directly onto RegValueType, so
                                // the enum's numbering must match the provider's.
                                RegValueType valueType = (RegValueType)pair.Value;
                                object valueData = null;
                                // Data is fetched one value at a time through GetValue, using the
                                // path "key\\valueName". The first failure ends the whole listing:
                                // that failure result is returned with its message replaced.
                                var getValueResult = GetValue(keyPath + "\\" + valueName, valueType);

                                if (getValueResult.Succeeded)
                                    valueData = getValueResult.ReturnValue;
                                else
                                {
                                    getValueResult.ErrorMessage = "Failed to retrieve one of the child values.";

                                    return getValueResult;
                                }

                                // Only the default value, with name "", is marked IsDefault and
                                // refuses renaming. ModifyValueName checks this CanRename flag.
                                values.Add(new RegValue()
                                {
                                    Name = valueName,
                                    Type = valueType,
                                    Data = valueData,
                                    CanRename = (valueName != ""),
                                    IsDefault = (valueName == "")
                                });
                            }
                        }

                        // This check runs whether or not the enumeration returned anything. The
                        // synthetic default entry is therefore appended after all real values.
                        if (valueMap == null || !valueMap.Any((v) => v.Key == ""))
                        {
                            // There is no default string value; however, the registry sill allows for default string values so we are going to forge it with null data
                            object valueData = null;
                            // The trailing backslash leaves an empty last segment. GetValue treats
                            // that as the default value and returns null instead of failing when
                            // the default was never set.
                            var getValueResult = GetValue(keyPath + "\\", RegValueType.REG_SZ);

                            if (getValueResult.Succeeded)
                                valueData = getValueResult.ReturnValue;
                            else
                            {
                                getValueResult.ErrorMessage = "Failed to retrieve one of the child values.";

                                return getValueResult;
                            }

                            values.Add(new RegValue()
                            {
                                Name = "",
                                Type = RegValueType.REG_SZ,
                                Data = valueData,
                                CanRename = false,
                                IsDefault = true
                            });
                        }
                    }

                    // Values come in the provider's enumeration order, followed by the synthesized
                    // default when it was added.
                    result.ReturnValue = values;
                }
                catch (Exception e)
                {
                    result.SetError("Failed to retrieve child values.", e);
                }
            }

            return result;
        }

        /// <summary>
        /// The last segment of valuePath is the value name, with an empty segment meaning the
        /// default value. The type selects which provider getter runs, because each registry type
        /// has its own read call.
        /// </summary>
        [CurrentUserPrincipalPermission(SecurityAction.Demand)]
        public OperationResult GetValue(string valuePath, RegValueType type)
        {
            OperationResult result = new OperationResult() { Succeeded = true };

            if (IsNullOrWhiteSpace(valuePath))
                result.SetError("Invalid value path specified.");
            else
            {
                try
                {
                    object value = null;

                    RegistryHive hive = RegistryEditorServiceExtensions.GetHive(valuePath);
                    string pathWithoutHive = RegistryEditorServiceExtensions.GetPathWithoutHive(valuePath);

                    // A blank remainder becomes a single backslash, so the provider never receives
                    // an empty path.
                    if (String.IsNullOrEmpty(pathWithoutHive))
                        pathWithoutHive = "\\";

                    // Each getter receives the full remaining path, key segments plus value name,
                    // and splits it itself.
                    switch (type)
                    {
                        case RegValueType.REG_SZ:
                            value = wmiService.GetSZRegistryValue(GetWmiSession(), hive, pathWithoutHive, false);
                            break;
                        case RegValueType.REG_EXPAND_SZ:
                            value = wmiService.GetEXPAND_SZRegistryValue(GetWmiSession(), hive, pathWithoutHive, false);
                            break;
                        case RegValueType.REG_BINARY:
                            value = wmiService.GetBinaryRegistryValue(GetWmiSession(), hive, pathWithoutHive, false);
                            break;
                        case RegValueType.REG_DWORD:
                            value = wmiService.GetDWORDRegistryValue(GetWmiSession(), hive, pathWithoutHive, false);
                            break;
                        case RegValueType.REG_MULTI_SZ:
                            value = wmiService.GetMULTI_SZRegistryValue(GetWmiSession(), hive, pathWithoutHive, false);
                            break;
                        case RegValueType.REG_QWORD:
                            value = wmiService.GetQWORDRegistryValue(GetWmiSession(), hive, pathWithoutHive, false);
                            break;
                        // An unlisted type reads nothing: the result succeeds with a null
                        // ReturnValue.
                        default:
                            break;
                    }

                    result.ReturnValue = value;
                }
                catch (WmiException e)
                {
                    // A path ending in a backslash, such as "short\\Key\\", splits to a last
                    // element of "", which marks a request for the default value.
                    bool valueNameIsDefault = valuePath.Split('\\').Last() == "";
                    // This is the provider's message for a value that does not exist. It is
                    // matched as a substring of the exception text.
                    const string valueNotFoundErrorString = "Procedure failed with error code 1";

                    // Determine if the exception is due to trying to get the default value of the key, but the default value has never been set to anything; this method can be used to get the default string value, even if one doesn't exist, but in such a case the exception needs to be swallowed
                    if (valueNameIsDefault && e.Message.Contains(valueNotFoundErrorString))
                        result.ReturnValue = null;      // since we're swallowing the exception, make sure to set the result to null
                    else
                        result.SetError("Failed to get value.", e);
                }
                catch (Exception e)
                {
                    result.SetError("Failed to get value.", e);
                }
            }

            return result;
        }

        /// <summary>
        /// Adds a subkey named keyName under parentKeyPath. A hive can be the parent, but the
        /// synthetic "Root" cannot.
        /// </summary>
        [CurrentUserPrincipalPermission(SecurityAction.Demand)]
        public OperationResult CreateKey(string parentKeyPath, string keyName)
        {
            OperationResult result = new OperationResult() { Succeeded = true };

            if (IsNullOrWhiteSpace(parentKeyPath))
                result.SetError("Invalid parent key path specified.");
            else if (IsNullOrWhiteSpace(keyName))
                result.SetError("Invalid key name specified.");
            else if (parentKeyPath == "Root")
                result.SetError("Cannot create key at the hive level.");
            else
            {
                try
                {
                    RegistryHive hive = RegistryEditorServiceExtensions.GetHive(parentKeyPath);
                    string pathWithoutHive = RegistryEditorServiceExtensions.GetPathWithoutHive(parentKeyPath);
                    
                    // Under a hive the new key's path is just keyName; otherwise it is
                    // "parent\\path\\keyName".
                    wmiService.CreateRegistryKey(GetWmiSession(), hive, string.IsNullOrEmpty(pathWithoutHive) ? keyName : pathWithoutHive + "\\" + keyName);
                }
                catch (Exception e)
                {
                    result.SetError("Failed to create key.", e);
                }
            }

            return result;
        }

        /// <summary>
        /// Renames a key through the .reg round trip below. It changes only the last segment of
        /// keyPath and refuses "Root", hives, names containing a backslash and names already used
        /// by a sibling.
        /// </summary>
        [CurrentUserPrincipalPermission(SecurityAction.Demand)]
        public OperationResult ModifyKeyName(string keyPath, string newKeyName)
        {
            OperationResult result = new OperationResult() { Succeeded = true };

            if (IsNullOrWhiteSpace(keyPath))
                result.SetError("Invalid key path specified.");
            else if (IsNullOrWhiteSpace(newKeyName) || newKeyName.Contains("\\"))
                result.SetError("Invalid new key name specified.");
            else if (keyPath == "Root")
                result.SetError("Cannot modify the root key.");
            else if (RegistryEditorServiceExtensions.GetKeyName(keyPath) == newKeyName)
                result.SetError("New key name matches the existing key name.");
            else
            {
                try
                {
                    // Collision check: the new name must not already exist among the siblings. The
                    // match ignores letter case, as registry names do. Under the Users hive, sibling names may
                    // carry a "(user)" suffix from GetUserKeyName.
                    OperationResult childResult = GetChildKeys(RegistryEditorServiceExtensions.GetPathWithoutKey(keyPath));

                    // A failure listing the siblings is returned unchanged as the result of the
                    // rename.
                    if (!childResult.Succeeded)
                        result = childResult;
                    else if (((List<RegKey>)childResult.ReturnValue).Any((k) => String.Equals(k.Name, newKeyName, StringComparison.OrdinalIgnoreCase)))
                        result.SetError("New key name matches an existing key name.");
                    else
                    {
                        RegistryHive hive = RegistryEditorServiceExtensions.GetHive(keyPath);
                        string pathWithoutHive = RegistryEditorServiceExtensions.GetPathWithoutHive(keyPath);

                        // This check comes after the sibling check, so a hive path is listed
                        // against its parent before the hive error is returned.
                        if (IsNullOrWhiteSpace(pathWithoutHive))
                            result.SetError("Cannot modify hive: " + hive.GetDescription());
                        else
                        {
                            // Options: export to reg file, delete key, import new reg file; or exproted reg file and manually delete key through wmi
                            // Exporting the reg file, replacing the key name, then importing it again is easier

                            OperationResult exportResult = ExportKeyHelper(keyPath);

                            // The exported file holds the key and all of its subkeys. Only a
                            // successful export leads to rewriting and importing.
                            if (exportResult.Succeeded)
                            {
                                string regFile = (string)exportResult.ReturnValue;
                                // The key path is expanded to its full hive name because the
                                // exported file spells headers that way.
                                string fileString = File.ReadAllText(regFile);

                                // Replace the existing key's name with the new key's name
                                fileString = fileString.Replace(ExpandHiveString(keyPath), RegistryEditorServiceExtensions.GetPathWithoutKey(ExpandHiveString(keyPath)) + "\\" + newKeyName);

                                // Every occurrence of the expanded old path in the file text is
                                // replaced. Subkey headers start with that same text, so the whole
                                // subtree moves under the new name, for example
                                // "<full>\\A\\Old\\Sub" becoming "<full>\\A\\New\\Sub".
                                File.WriteAllText(regFile, fileString);

                                // The rewritten file is imported before the old key is deleted. A
                                // failed import therefore leaves the original key in place.
                                OperationResult importResult = ImportKeyHelper(regFile);

                                // The temporary file is removed whether or not the import
                                // succeeded.
                                File.Delete(regFile);

                                // After a successful import, the outcome of deleting the old key,
                                // including its subtree, becomes the rename's result.
                                if (importResult.Succeeded)
                                    result = DeleteKey(keyPath);
                                else
                                    result = importResult;
                            }
                            else
                                result = exportResult;
                        }
                    }
                }
                catch (Exception e)
                {
                    result.SetError("Failed to modify key name.", e);
                }
            }

            return result;
        }

        /// <summary>
        /// Renames a value inside its key by copying its type and data under the new name and then
        /// deleting the old value. The last segment of valuePath is the current value name.
        /// </summary>
        [CurrentUserPrincipalPermission(SecurityAction.Demand)]
        public OperationResult ModifyValueName(string valuePath, string newValueName)
        {
            OperationResult result = new OperationResult() { Succeeded = true };

            if (IsNullOrWhiteSpace(valuePath))
                result.SetError("Invalid value path specified.");
            else if (IsNullOrWhiteSpace(newValueName))
                result.SetError("Invalid new value name specified.");
            else if (valuePath == "Root")
                result.SetError("Cannot modify the root key.");
            else if (RegistryEditorServiceExtensions.GetKeyName(valuePath) == newValueName)
                result.SetError("New value name matches the existing value name.");
            else
            {
                try
                {
                    // Listing every value of the parent key supplies the existing value's type and
                    // data and the names to test for a collision. It also fails the rename if any
                    // value in the key cannot be read.
                    OperationResult childResult = GetValues(RegistryEditorServiceExtensions.GetPathWithoutKey(valuePath));

                    if (!childResult.Succeeded)
                        result = childResult;
                    else
                    {
                        // The name is matched exactly here, while the collision test below ignores
                        // case.
                        var existingValue = ((List<RegValue>)childResult.ReturnValue).FirstOrDefault((v) => v.Name == RegistryEditorServiceExtensions.GetKeyName(valuePath));

                        // The synthesized default entry has CanRename false, so a path ending in
                        // an empty name stops at the next check.
                        if (existingValue == null)
                            result.SetError("No value found matching the specific name to rename.");
                        else if (!existingValue.CanRename)
                            result.SetError("Value cannot be renamed.");
                        else if (((List<RegValue>)childResult.ReturnValue).Any((v) => String.Equals(v.Name, newValueName, StringComparison.OrdinalIgnoreCase)))
                            result.SetError("New value name matches an existing value name.");
                        else
                        {
                            // Options: create new value with the new name, set its type and data, then delete existing value
                            // Creating and deleting values is pretty easy

                            var createValueResult = CreateModifyValue(RegistryEditorServiceExtensions.GetPathWithoutKey(valuePath), newValueName, existingValue.Type, existingValue.Data);

                            // The old value is deleted only after the copy was written. If
                            // creation fails, the original remains and that failure is returned.
                            if (!createValueResult.Succeeded)
                                result = createValueResult;
                            else
                                result = DeleteValue(valuePath);
                        }
                    }
                }
                catch (Exception e)
                {
                    result.SetError("Failed to modify key name.", e);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes a value of the given type at "parentKeyPath\\valueName", creating it or
        /// overwriting it. The runtime type of value must fit the registry type, otherwise the cast
        /// below throws and the catch reports the failure.
        /// </summary>
        [CurrentUserPrincipalPermission(SecurityAction.Demand)]
        public OperationResult CreateModifyValue(string parentKeyPath, string valueName, RegValueType type, object value)
        {
            OperationResult result = new OperationResult() { Succeeded = true };

            if (IsNullOrWhiteSpace(parentKeyPath))
                result.SetError("Invalid parent key path specified.");
            else if (value == null)
                result.SetError("Invalid value specified.");
            else if (parentKeyPath == "Root")
                result.SetError("Cannot create value for the root key.");
            else
            {
                try
                {
                    // The hive is passed separately from the remaining key path, and the value
                    // name is appended to that path for the provider call.
                    RegistryHive hive = RegistryEditorServiceExtensions.GetHive(parentKeyPath);
                    string keyPath = RegistryEditorServiceExtensions.GetPathWithoutHive(parentKeyPath);

                    switch (type)
                    {
                        case RegValueType.REG_SZ:
                            wmiService.WriteRegistryValue(GetWmiSession(), hive, keyPath + "\\" + valueName, (string)value, Microsoft.Win32.RegistryValueKind.String);
                            break;
                        case RegValueType.REG_EXPAND_SZ:
                            wmiService.WriteRegistryValue(GetWmiSession(), hive, keyPath + "\\" + valueName, (string)value, Microsoft.Win32.RegistryValueKind.ExpandString);
                            break;
                        case RegValueType.REG_BINARY:
                            wmiService.WriteRegistryValue(GetWmiSession(), hive, keyPath + "\\" + valueName, (byte[])value, Microsoft.Win32.RegistryValueKind.Binary);
                            break;
                        case RegValueType.REG_DWORD:
                            // Convert.ToUInt32 accepts any convertible number or numeric string.
                            // Something out of range, such as -1 or 4294967296, throws
                            // OverflowException and ends as "Failed to create/modify value.".
                            wmiService.WriteRegistryValue(GetWmiSession(), hive, keyPath + "\\" + valueName, Convert.ToUInt32(value), Microsoft.Win32.RegistryValueKind.DWord);
                            break;
                        case RegValueType.REG_MULTI_SZ:
                            wmiService.WriteRegistryValue(GetWmiSession(), hive, keyPath + "\\" + valueName, (string[])value, Microsoft.Win32.RegistryValueKind.MultiString);
                            break;
                        case RegValueType.REG_QWORD:
                            // The same conversion rule applies with a 64-bit unsigned range.
                            wmiService.WriteRegistryValue(GetWmiSession(), hive, keyPath + "\\" + valueName, Convert.ToUInt64(value), Microsoft.Win32.RegistryValueKind.QWord);
                            break;
                        // An unlisted type writes nothing, and the result still reports success.
                        default:
                            break;
                    }
                }
                catch (Exception e)
                {
                    result.SetError("Failed to create/modify value.", e);
                }
            }


            return result;
        }

        /// <summary>
        /// Deletes a key with all of its descendants. "Root" and hives are refused, and a hive path
        /// stops before anything is enumerated or removed.
        /// </summary>
        [CurrentUserPrincipalPermission(SecurityAction.Demand)]
        public OperationResult DeleteKey(string keyPath)
        {
            OperationResult result = new OperationResult() { Succeeded = true };

            if (IsNullOrWhiteSpace(keyPath))
                result.SetError("Invalid key path specified.");
            else if (keyPath == "Root")
                result.SetError("Cannot delete root key.");
            else
            {
                try
                {
                    // Get hive and path without hive
                    RegistryHive hive = RegistryEditorServiceExtensions.GetHive(keyPath);
                    string pathWithoutHive = RegistryEditorServiceExtensions.GetPathWithoutHive(keyPath);
                    // Children are listed only below hive level. For a hive path, childKeys stays
                    // null, so the loop below never runs for a hive.
                    string[] childKeys = IsNullOrWhiteSpace(pathWithoutHive) ? null : wmiService.EnumRegistryKeys(GetWmiSession(), hive, pathWithoutHive, false);

                    if (childKeys != null)
                    {
                        // Delete all children first by recursively calling this operation with fully qualifying child key path names
                        foreach (var childKey in childKeys)
                        {
                            string childKeyPath = IsNullOrWhiteSpace(pathWithoutHive) ? (String.Join("\\", new string[] { RegistryEditorServiceExtensions.GetShortForm(hive), childKey })) : (String.Join("\\", new string[] { RegistryEditorServiceExtensions.GetShortForm(hive), pathWithoutHive, childKey }));

                            // Each child is deleted depth-first through this same method before
                            // its parent, so the parent is empty when its own delete runs. The
                            // children's results are not folded into this one.
                            DeleteKey(childKeyPath);
                        }
                    }

                    // When the path is a hive, no children are enumerated or deleted and the
                    // hive error is returned.
                    if (IsNullOrWhiteSpace(pathWithoutHive))
                        result.SetError("Cannot delete hive: " + hive.GetDescription());
                    else
                    {
                        // Delete the actual key
                        wmiService.DeleteRegistryKey(GetWmiSession(), hive, pathWithoutHive);
                    }
                }
                catch (Exception e)
                {
                    result.SetError("Failed to delete key.", e);
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes one value. valuePath is "hive\\key\\...\\valueName", and the last segment names
        /// the value to delete.
        /// </summary>
        [CurrentUserPrincipalPermission(SecurityAction.Demand)]
        public OperationResult DeleteValue(string valuePath)
        {
            OperationResult result = new OperationResult() { Succeeded = true };

            if (IsNullOrWhiteSpace(valuePath))
                result.SetError("Invalid value path specified.");
            else
            {
                try
                {
                    RegistryHive hive = RegistryEditorServiceExtensions.GetHive(valuePath);
                    // This is the path between the hive and the value name. For "short\\A\\B\\Val"
                    // it would be "A\\B", with "Val" taken as the value name.
                    string keyPathWithoutHiveAndKey = RegistryEditorServiceExtensions.GetPathWithoutHiveAndKey(valuePath);
                    string valueName = RegistryEditorServiceExtensions.GetKeyName(valuePath);

                    // A value directly under a hive leaves this blank and is refused with the hive
                    // error, even though the path names a value.
                    if (IsNullOrWhiteSpace(keyPathWithoutHiveAndKey))
                        result.SetError("Cannot delete hive: " + hive.GetDescription());
                    else
                    {
                        wmiService.DeleteRegistryKeyValue(GetWmiSession(), hive, keyPathWithoutHiveAndKey, valueName);
                    }
                }
                catch (Exception e)
                {
                    result.SetError("Failed to delete value.", e);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the exported .reg content of a key as a MemoryStream. The temporary file is read
        /// into memory and then deleted.
        /// </summary>
        [CurrentUserPrincipalPermission(SecurityAction.Demand)]
        public OperationResult ExportKey(string keyPath)
        {
            OperationResult result = new OperationResult() { Succeeded = true };

            // An empty path makes ExportKeyHelper export the whole registry, the same as "Root"
            // would.
            if (keyPath == "Root")
                keyPath = "";

            try
            {
                result = ExportKeyHelper(keyPath);

                if (result.Succeeded)
                {
                    string outputFile = (string)result.ReturnValue;
                    // After CopyTo, the stream's Position is at its end. The file handle is closed
                    // by the using block before the file is deleted.
                    MemoryStream retStream = new MemoryStream();

                    using (FileStream fs = new FileStream(outputFile, FileMode.Open, FileAccess.Read))
                    {
                        fs.CopyTo(retStream);
                    }

                    result.ReturnValue = retStream;

                    // The file is deleted only after a successful export, because a failed export
                    // creates no file path to clean up.
                    File.Delete(outputFile);
                }
            }
            catch (Exception e)
            {
                result.SetError("Error exporting key: " + keyPath, e);
            }

            return result;
        }

        /// <summary>
        /// Writes the caller's .reg content to a temporary file and imports it silently with
        /// regedit.
        /// </summary>
        [CurrentUserPrincipalPermission(SecurityAction.Demand)]
        public OperationResult ImportKey(MemoryStream stream)
        {
            OperationResult result = new OperationResult() { Succeeded = true };

            if (stream == null)
                result.SetError("Unable to import key. Invalid stream.");
            else
            {
                // The GUID-based name keeps concurrent imports from overwriting each other's file
                // in the shared current directory.
                string regFilePath = Path.Combine(Directory.GetCurrentDirectory(), Guid.NewGuid() + ".reg");

                try
                {
                    using (FileStream fs = new FileStream(regFilePath, FileMode.Create, FileAccess.Write))
                    {
                        // WriteTo writes the stream's whole buffer, regardless of its current
                        // Position.
                        stream.WriteTo(fs);
                    }

                    result = ImportKeyHelper(regFilePath);

                    // The temporary file is removed only when ImportKeyHelper reports success.
                    if (result.Succeeded)
                        File.Delete(regFilePath);
                }
                catch (Exception ex)
                {
                    result.SetError("Error importing key: " + regFilePath, ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Searches key names, value names and value data by exporting the whole registry to a .reg
        /// file and scanning it line by line, keeping the current key, value name and partly
        /// assembled data across lines. It returns a list of matches whose text uses "#$%" to join
        /// key, value name and data, tagged with what kind of object matched. Comparison ignores
        /// case.
        /// </summary>
        public OperationResult FindHelper(string searchString, SearchOptions searchOptions, bool matchWholeString)
        {
            OperationResult finalResult = new OperationResult() { Succeeded = true };
            string regFilePath = null;

            try
            {
                // The root key's Path is "Root", which makes ExportKeyHelper export the whole
                // registry.
                RegKey rootKey = (RegKey)GetRootKey().ReturnValue;
                OperationResult exportResult = ExportKeyHelper(rootKey.Path);

                if (!exportResult.Succeeded)
                    finalResult = exportResult;
                else
                {
                    regFilePath = (string)exportResult.ReturnValue;

                    // Normalize search string for case insensitivity
                    searchString = searchString.ToLower();

                    // Variables for keeping track of registry context
                    string currentKey = "";
                    // The current value name is cleared on each key header and set from each value
                    // or default line.
                    string currentValueName = "";

                    // Flag to indicate if we are reading a value data that spans across multiple lines
                    bool isMultilineValueData = false;
                    // This flag is true only while a line completes a value's data, meaning data
                    // gathered so far can be compared. It is computed after data assembly, used by
                    // the data search and cleared at the end of every pass.
                    bool hasValidDataLine = false;

                    // Variables for keeping track of value context
                    StringBuilder valueData = new StringBuilder();
                    // This holds the type inferred from the current value's first data line. It
                    // decides how continuation lines are appended and whether data is decoded as
                    // hex UTF-16 text or compared as plain text.
                    RegValueType? valueDataType = null;

                    // Keep track of results
                    List<KeyValuePair<string, RegObjectType>> lstResult = new List<KeyValuePair<string, RegObjectType>>();

                    // Null separator used in multi_sz and expand_sz strings
                    char lastReadChar = Char.Parse("\0");

                    // Search the reg file
                    foreach (string line2 in File.ReadAllLines(regFilePath))
                    {
                        // Don't need to evaluate any of the initial file header or blank lines
                        if (line2.StartsWith("Windows Registry Editor Version") || IsNullOrWhiteSpace(line2))
                            continue;

                        // A key header looks like "[full\\key\\path]", and a named value line
                        // starts with a quoted name, such as "Name"="x".
                        bool isKeyLine = line2.StartsWith("[");
                        bool isValueLine = (line2.StartsWith("\"") && line2.Count((c) => c == '"') > 1);
                        bool hasDefaultValue = line2.StartsWith("@");
                        // This flag is cleared at the end of every pass and on the binary skip, so
                        // here it is true exactly on a line that starts a named or default value.
                        isMultilineValueData = (isMultilineValueData || isValueLine || hasDefaultValue);

                        // Get key name or value name of content
                        if (isKeyLine)
                        {
                            // The value name resets on each new key header, so value matches never
                            // carry the previous key's last value name.
                            currentKey = line2.TrimStart('[').TrimEnd(']');
                            currentValueName = "";

                        }
                        else if (isValueLine || hasDefaultValue)
                        {
                            if (isValueLine)
                                currentValueName = line2.TrimStart('\"').Remove(line2.IndexOf('\"' + "=") - 1);
                            else if (hasDefaultValue)
                                currentValueName = "";
                        }

                        // Construct value data from each line
                        if (searchOptions.HasFlag(SearchOptions.Data) && !isKeyLine)
                        {
                            // On the first line of a value, the data after the first "=" is
                            // inspected to infer the type. Continuation lines take the branch
                            // below.
                            if (isMultilineValueData)
                            {
                                // For example, `"Path"=hex(2):25,00,...,\` gives
                                // "hex(2):25,00,...,\", which starts the expandable-string case.
                                string tempLine = line2.Substring(line2.IndexOf("=") + 1);

                                // The hex(7) and hex(2) prefixes mark multi-string and
                                // expandable-string data. Their comma-separated bytes are kept,
                                // without the trailing line-continuation backslash, for decoding
                                // in the data search below.
                                if (tempLine.StartsWith("hex(7)"))
                                {
                                    valueData.Append(tempLine.Replace("hex(7):", "").TrimEnd('\\'));
                                    valueDataType = RegValueType.REG_MULTI_SZ;
                                }
                                else if (tempLine.StartsWith("hex(2)"))
                                {
                                    valueData.Append(tempLine.Replace("hex(2):", "").TrimEnd('\\'));
                                    valueDataType = RegValueType.REG_EXPAND_SZ;
                                }
                                else if (tempLine.StartsWith("hex"))
                                {
                                    // Everything else is binary (or unknown), which is not supported
                                    valueDataType = RegValueType.REG_BINARY;
                                    // Other hex data is not searched. The continue ends this pass
                                    // at once and skips every matching step below for this line.
                                    // Leaving the type as REG_BINARY makes its continuation lines
                                    // skip too.
                                    isMultilineValueData = false;
                                    valueData = new StringBuilder();
                                    continue;
                                }
                                else if (tempLine.StartsWith("\"") && !tempLine.StartsWith("dword") && !tempLine.StartsWith("hex(b)") && !tempLine.StartsWith("hex") && !tempLine.StartsWith("hex(7)"))
                                {
                                    // A quoted string value keeps its text with the surrounding
                                    // quotes trimmed and is compared once its line completes it.
                                    valueData.Append(tempLine.TrimStart('\"').TrimEnd('\"'));
                                    valueDataType = RegValueType.REG_SZ;
                                }
                                else
                                {
                                    // Any other form, such as dword data, gathers nothing and so
                                    // is never compared as data.
                                    isMultilineValueData = false;
                                    valueData = new StringBuilder();
                                }
                            }
                            else if (!hasValidDataLine)
                            {
                                // Continuation lines of hex strings are trimmed of indentation and
                                // the trailing backslash, so the bytes join into one
                                // comma-separated run. Other lines are kept whole with a line
                                // break.
                                if (valueDataType.HasValue)
                                {
                                    if (valueDataType.Value == RegValueType.REG_EXPAND_SZ || valueDataType.Value == RegValueType.REG_MULTI_SZ)
                                        valueData.Append(line2.Trim().TrimEnd('\\'));
                                    else if (valueDataType.Value == RegValueType.REG_BINARY)
                                        continue;
                                    else
                                        valueData.AppendLine(line2);
                                }
                                else
                                    valueData.AppendLine(line2);
                            }
                        }

                        // Check if we finished a value line
                        if (!hasValidDataLine && (line2.EndsWith(",\\") || line2.Count((c) => c == '"') % 2 != 0))
                            hasValidDataLine = (!isMultilineValueData && (line2.Count((c) => c == '"') % 2 != 0));
                        else
                            hasValidDataLine = true;

                        finalResult.ErrorMessage = currentKey + ";;;" + currentValueName + ";;;" + valueData;

                        // Search key name
                        if (searchOptions.HasFlag(SearchOptions.Keys) && isKeyLine)
                        {
                            // Key names are compared lowercased against the lowercased search
                            // string.
                            string keyLowerCase = currentKey.ToLower();

                            if (matchWholeString)
                            {
                                // With whole-string matching, a key path matches when any one
                                // backslash-separated segment equals the search text. For example,
                                // "foo" matches "[A\\Foo\\B]" but not "[A\\Foobar]".
                                if (keyLowerCase.Contains("\\"))
                                {
                                    if (keyLowerCase.Split('\\').Any((s) => s == searchString))
                                        lstResult.Add(new KeyValuePair<string, RegObjectType>(currentKey, RegObjectType.Key));
                                }
                                else if (keyLowerCase == searchString)
                                    lstResult.Add(new KeyValuePair<string, RegObjectType>(currentKey, RegObjectType.Key));
                            }
                            else if (!matchWholeString)
                            {
                                if (keyLowerCase.Contains(searchString))
                                    lstResult.Add(new KeyValuePair<string, RegObjectType>(currentKey, RegObjectType.Key));
                            }
                        }

                        // Search value name
                        if (searchOptions.HasFlag(SearchOptions.Values) && isValueLine)
                        {
                            // Backslashes in value names are doubled in the exported file, so they
                            // are unescaped before comparison. This updated name is also used in
                            // any later data result for this value.
                            currentValueName = currentValueName.Replace("\\\\", "\\");
                            string valueNameLowerCase = currentValueName.ToLower();

                            // A value-name match is recorded as "key#$%valueName".
                            if ((matchWholeString && valueNameLowerCase == searchString) || (!matchWholeString && valueNameLowerCase.Contains(searchString)))
                                lstResult.Add(new KeyValuePair<string, RegObjectType>(currentKey + "#$%" + currentValueName, RegObjectType.Value));
                        }

                        // Search value data
                        if (searchOptions.HasFlag(SearchOptions.Data) && !isKeyLine && valueData.Length > 0)
                        {
                            // Data is checked on every non-key line that has gathered anything, so
                            // hex strings can match before their value is complete.
                            string valueDataString = valueData.ToString();

                            if (valueDataType.HasValue && (valueDataType.Value == RegValueType.REG_EXPAND_SZ || valueDataType.Value == RegValueType.REG_MULTI_SZ))
                            {
                                // The gathered text is a comma-separated run of two-digit hex
                                // bytes, and each pair of bytes is one UTF-16 little-endian
                                // character.
                                string[] chars = valueDataString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                string str = "";

                                // An odd byte count means a character's second byte has not been
                                // read yet, so the unpaired last byte is left out of decoding.
                                if (chars.Length % 2 == 1)
                                    str = Encoding.Unicode.GetString(chars.Take(chars.Length - 1).Select((s) => Convert.ToByte(s, 16)).ToArray());
                                else
                                    str = Encoding.Unicode.GetString(chars.Select((s) => Convert.ToByte(s, 16)).ToArray());

                                string valueDataStringLowerCase = str;

                                // Only decoded text containing a null separator is compared, so a
                                // string is matched once it is terminated.
                                if (str.IndexOf(lastReadChar) > -1)
                                {
                                    int lastIndexOfSeparator = str.LastIndexOf(lastReadChar);
                                    finalResult.ErrorMessage += str;
                                    // The text before the last separator is compared. Doubled
                                    // backslashes are unescaped as in plain strings.
                                    string realString = str.Substring(0, lastIndexOfSeparator).Replace("\\\\", "\\");
                                    valueDataStringLowerCase = realString.ToLower();

                                    // When the value continues on later lines, the characters
                                    // already compared are dropped from the buffer. Each decoded
                                    // character is two bytes of three text characters "xx,", so
                                    // six characters go per character. For example, "a\0" has its
                                    // last separator at index 1, which removes (1+1)*6 = 12
                                    // characters, "61,00,00,00,".
                                    if (!hasValidDataLine)
                                        valueData.Remove(0, ((lastIndexOfSeparator + 1) * 6));

                                    if ((matchWholeString && valueDataStringLowerCase == searchString) || (!matchWholeString && valueDataStringLowerCase.Contains(searchString)))
                                        lstResult.Add(new KeyValuePair<string, RegObjectType>(currentKey + "#$%" + currentValueName + "#$%" + realString, RegObjectType.Data));
                                }
                            }
                            else if (hasValidDataLine)
                            {
                                // Plain string data is compared only once its final line has been
                                // read, after unescaping doubled backslashes.
                                valueDataString = valueDataString.Replace("\\\\", "\\");
                                string valueDataStringLowerCase = valueDataString.ToLower();

                                if ((matchWholeString && valueDataStringLowerCase == searchString) || (!matchWholeString && valueDataStringLowerCase.Contains(searchString)))
                                    lstResult.Add(new KeyValuePair<string, RegObjectType>(currentKey + "#$%" + currentValueName + "#$%" + valueDataString, RegObjectType.Data));
                            }
                        }

                        // A completed value clears the gathered data and type, so the next value
                        // starts fresh.
                        if (hasValidDataLine)
                        {
                            isMultilineValueData = false;
                            valueData = new StringBuilder();
                            valueDataType = null;
                        }

                        if (isMultilineValueData)
                            isMultilineValueData = false;

                        hasValidDataLine = false;
                    }

                    // Matches are listed in file order: each key header, value line or data string
                    // that matched becomes one entry.
                    finalResult.ReturnValue = lstResult;
                }
            }
            catch (Exception e)
            {
                finalResult.SetError("Error searching registry.", e);
            }
            finally
            {
                // The exported file is removed even when the search threw. A failure to delete it
                // is ignored so that the search result is still returned.
                if (!IsNullOrWhiteSpace(regFilePath))
                {
                    try
                    {
                        File.Delete(regFilePath);
                    }
                    catch { }
                }
            }

            return finalResult;
        }

        /// <summary>
        /// Runs the full search on every call and returns one page of matches together with the
        /// total count.
        /// </summary>
        [CurrentUserPrincipalPermission(SecurityAction.Demand)]
        public OperationResult Find(string searchString, SearchOptions searchOptions, bool matchWholeString, int pageNumber, int pageSize)
        {
            OperationResult result = FindHelper(searchString, searchOptions, matchWholeString);

            if (result.Succeeded)
            {
                List<KeyValuePair<string, RegObjectType>> lstResult = (List<KeyValuePair<string, RegObjectType>>)result.ReturnValue;

                FindResults findResults = new FindResults();
                findResults.PageNumber = pageNumber;
                findResults.PageSize = pageSize;
                findResults.TotalCount = lstResult.Count;
                // pageNumber is 1-based: page 2 with pageSize 50 skips 50 matches and takes the
                // next 50. Skip treats a negative count as zero, so page 0 returns the same items
                // as page 1.
                findResults.Results = lstResult.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList();

                result.ReturnValue = findResults;
            }

            return result;
        }

        #endregion Public Methods


        #region Private Methods

        /// <summary>
        /// Replaces the hive's short form in the path with its description. Export and key rename
        /// depend on this full form. Blank input returns "".
        /// </summary>
        private string ExpandHiveString(string path)
        {
            string result = "";

            if (!IsNullOrWhiteSpace(path))
            {
                RegistryHive hive = RegistryEditorServiceExtensions.GetHive(path);

                // Replace acts on every occurrence of the short form in the path, not only at its
                // start.
                result = path.Replace(RegistryEditorServiceExtensions.GetShortForm(hive), RegistryEditorServiceExtensions.GetDescription(hive));
            }

            return result;
        }

        /// <summary>
        /// Exports a key, or the whole registry when keyPath is blank or "Root", to a new .reg
        /// file. On success it returns that file's path, and the caller must delete the file.
        /// </summary>
        private OperationResult ExportKeyHelper(string keyPath)
        {
            OperationResult result = new OperationResult() { Succeeded = true };

            // A quote would break out of the quoted argument built below, so such paths are
            // rejected before regedit starts.
            if (keyPath != null && keyPath.Contains("\""))
            {
                result.SetError("Invalid key path specified.");
                return result;
            }

            Process process = null;

            try
            {
                // Each export gets a GUID file name in the current directory, so concurrent
                // exports do not collide.
                string outputFile = Path.Combine(Directory.GetCurrentDirectory(), Guid.NewGuid() + ".reg");
                // The arguments look like: /e "dir\\guid.reg" "full\\key\\path". With no key
                // argument, regedit exports everything.
                process = Process.Start(new ProcessStartInfo
                {
                    FileName = "regedit.exe",
                    UseShellExecute = false,
                    Arguments = "/e \"" + outputFile + "\"" + ((IsNullOrWhiteSpace(keyPath) || keyPath == "Root") ? ("") : (" \"" + ExpandHiveString(keyPath) + "\""))
                });

                // Blocks until regedit finishes, so the file is complete before it is checked and
                // read.
                process.WaitForExit();

                // Success is judged only by whether regedit produced the file.
                if (File.Exists(outputFile))
                    result.ReturnValue = outputFile;
                else
                    result.SetError("Failed to export registry key.");
            }
            catch (Exception ex)
            {
                result.SetError("Failed to export key: " + keyPath, ex);
            }
            finally
            {
                if (process != null) process.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Silently imports a .reg file with regedit's /s switch and waits for it to finish. It
        /// fails only when starting or waiting throws, since regedit's exit code is not examined.
        /// </summary>
        private OperationResult ImportKeyHelper(string regFilePath)
        {
            OperationResult result = new OperationResult() { Succeeded = true };
            Process process = null;

            try
            {
                process = Process.Start(new ProcessStartInfo
                {
                    FileName = "regedit.exe",
                    UseShellExecute = false,
                    Arguments = "/s \"" + regFilePath + "\""
                });
                
                process.WaitForExit();
            }
            catch (Exception ex)
            {
                result.SetError("Failed to import reg file: " + regFilePath, ex);
            }
            finally
            {
                if (process != null) process.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Turns a top-level Users key name, k, into "k (user)". The user is the last segment of
        /// that profile's image path, such as "someone" from "C:\\Users\\someone".
        /// </summary>
        private string GetUserKeyName(string k)
        {
            string userKeyName = k;

            try
            {
                // The profile path comes from the ProfileList key under LocalMachine, looked up by
                // the same key name.
                string tryGetUserName = wmiService.GetSZRegistryValue(GetWmiSession(), RegistryHive.LocalMachine, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\ProfileList\\" + k + "\\ProfileImagePath", false);
                string userName = tryGetUserName.Substring(tryGetUserName.LastIndexOf('\\') + 1);

                userKeyName = k + " (" + userName + ")";
            }
            catch (Exception) { }

            // Any failure, such as a missing profile entry, is ignored and leaves the name
            // unchanged.
            return userKeyName;
        }

        /// <summary>
        /// Opens the WMI session to the local machine on first use and caches it in the session
        /// field for all later calls.
        /// </summary>
        private WmiSession GetWmiSession()
        {
            if (session == null)
                session = wmiService.Connect("127.0.0.1");

            return session;
        }

        private bool IsNullOrWhiteSpace(string value)
        {
            if (String.IsNullOrEmpty(value))
                return true;

            // This is true for an empty string or one made only of whitespace characters, so
            // "Root" or " x " count as set but "   " does not.
            return value.All(c => Char.IsWhiteSpace(c));
        }

        #endregion Private Methods
    }
}
