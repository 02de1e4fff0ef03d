/*
 * Builds an installed-software inventory of a remote Windows machine by calling WMI StdRegProv
 * registry methods through one ManagementClass, and keys each entry by its display name.
 * GetSoftwareAssets fixes the order of the passes. Update keys go into a side list used only for
 * install dates, and the two Uninstall roots then create or merge entries. After that, installer
 * UserData, ARPCache usage blobs and HKEY_CLASSES_ROOT product data are folded in, and product ID
 * lookups run last. Each pass reads and writes the one list passed to it, so that order decides
 * what exists at each step. Per-key errors are swallowed only when the message is exactly "Not
 * found ". GetSoftwareAssetNamesOnly reads DisplayName alone and sorts the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using log4net;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// Instances hold no fields of their own. Every method receives the ManagementClass and the
    /// target list as arguments, so all working state lives in those arguments. The only shared
    /// state is the static instance reference.
    /// </summary>
    public class SoftwareAssetCollector
    {
        /// <summary>
        /// The logger is named after the declaring type, found by reflection when the type is
        /// initialized. Debug output in GetSoftwareAssets and GetAssets is guarded by
        /// IsDebugEnabled, so the scope path and property formatting are skipped when debug logging
        /// is off.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase
            .GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Each subkey of this root is a user SID; GetLocalPackage and GetAssetsAlternate append
        /// the SID with no separator, so this constant must keep its trailing backslash.
        /// </summary>
        private const string regKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\";
        /// <summary>
        /// GetAssets and GetAssetNamesOnly add their own backslash before each subkey, so these
        /// roots carry no trailing separator.
        /// </summary>
        private const string regKey32 = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// This is the Wow6432Node view of Uninstall. GetSoftwareAssets reads it after regKey32, so
        /// when a DisplayName appears in both views, the object created from regKey32 stays in the
        /// list and the data from this view is folded into it by MergeInfo.
        /// </summary>
        private const string regKey64 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// These two Updates roots feed only GetHotfixUpdateInstallDate. GetSoftwareAssets reads
        /// the WOW6432Node one first, so its entries come earlier in the update list. That matters
        /// because GetAssets takes the first update whose name contains the KB number.
        /// </summary>
        private const string regKeyMicrosoftUpdates64 = @"SOFTWARE\Microsoft\Updates";
        private const string regKeyMicrosoftUpdates32 = @"SOFTWARE\WOW6432Node\Microsoft\Updates";
        /// <summary>
        /// Each subkey under this root is expected to hold a SlowInfoCache binary value.
        /// GetAssetUsageInfo reads that value and GetInfoCache decodes it.
        /// </summary>
        private const string regKeyARPCache = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Management\ARPCache";
        /// <summary>
        /// This path is relative to HKEY_CLASSES_ROOT, not LOCAL_MACHINE. GetAssetPackageInfo pairs
        /// it with theHiveClassesRoot on every parameter object it builds.
        /// </summary>
        private const string regKeyPackage = @"Installer\Products";
        /// <summary>
        /// This interval is used by the long loops in GetAssets, GetAssetPackageInfo,
        /// GetAssetsAlternate and GetLocalPackage. With 120 subkeys, fresh GetMethodParameters
        /// objects are made at the 50th and 100th key, before that key's reads.
        /// </summary>
        private const int inParamRefreshInterval = 50;
        /// <summary>
        /// Both hive handles are stored as uint so they can be assigned straight into hDefKey,
        /// which StdRegProv declares as a uint32 parameter.
        /// </summary>
        private const uint theHive = (uint)RegistryHive.LOCAL_MACHINE;
        private const uint theHiveClassesRoot = (uint)RegistryHive.CLASSES_ROOT;

        /// <summary>
        /// This reference is shared by every caller of Instance(). It is set on the first call and
        /// never replaced or cleared afterwards.
        /// </summary>
        private static SoftwareAssetCollector instance;

        /// <summary>
        /// The constructor is private and empty, so instances are only obtained through Instance()
        /// and need no setup.
        /// </summary>
        private SoftwareAssetCollector()
        {
        }

        /// <summary>
        /// This lazy singleton has no locking, so two threads arriving at the first call may each
        /// create an instance. The type holds no per-call state apart from that field.
        /// </summary>
        public static SoftwareAssetCollector Instance()
        {
            if (instance == null) instance = new SoftwareAssetCollector();

            return instance;
        }

        /// <summary>
        /// Returns the inventory of the remote machine that scope points to. All reads go through
        /// the StdRegProv class on that scope. Only "Not found " errors are tolerated for each key;
        /// any other WMI failure propagates to the caller.
        /// </summary>
        public List<SoftwareAssetInformation> GetSoftwareAssets(ManagementScope scope)
        {
            // Logging the full scope path before any registry read ties the debug lines that
            // follow to the machine being inventoried.
            if (logger.IsDebugEnabled)
                logger.DebugFormat("GetSoftwareAssets: scope({0})", scope.Path.ToString());

            // This is the single list passed to every pass below. Entries are found again by
            // display name and index, so the order in which names are first added decides which
            // object later passes enrich.
            var softwareAssets = new List<SoftwareAssetInformation>();

            // StdRegProv is resolved inside whatever namespace the caller placed in scope.
            // GetSoftwareAssetNamesOnly builds its own scope on root\default for the same class.
            var mp = new ManagementPath("StdRegProv");
            // The using block disposes the class as the method returns. The list holds only string
            // values copied out of the WMI result objects, so it stays usable afterwards.
            using (var mc = new ManagementClass(scope, mp, null))
            {
                //Need to get Updates info before assets as Entries match by Name
                var updateAssets = new List<SoftwareAssetInformation>();
                // updateAssets never reaches the returned list. GetAssets reads it only to fill
                // Install Date for KB-named entries whose Uninstall key has no InstallDate value.
                GetHotfixUpdateInstallDate(mc, updateAssets, regKeyMicrosoftUpdates32);
                GetHotfixUpdateInstallDate(mc, updateAssets, regKeyMicrosoftUpdates64);

                // Order matters here. The Uninstall passes create the entries; GetLocalPackage and
                // GetAssetPackageInfo only enrich entries that already exist by name, and the
                // usage info is matched against the final merged list.
                GetAssets(mc, softwareAssets, updateAssets, regKey32);
                // Because this view is read second, an entry found in both views keeps the object
                // and Software ID from regKey32 unless MergeInfo replaces them.
                GetAssets(mc, softwareAssets, updateAssets, regKey64);
                // GetLocalPackage runs before the Merge below, so products known only from
                // UserData are not enriched here. They get their Local Package value from
                // GetAssetsAlternate instead.
                GetLocalPackage(mc, softwareAssets, regKey);
                var alternateAssets = new List<SoftwareAssetInformation>();
                // Installer UserData products are gathered into a separate list and folded in
                // through SoftwareAsset.Merge, rather than added directly to softwareAssets.
                GetAssetsAlternate(mc, alternateAssets, regKey);
                // After this call, softwareAssets is the merged list. What happens to duplicate
                // names, and to names not already present, is decided inside SoftwareAsset.Merge.
                SoftwareAsset.Merge(softwareAssets, alternateAssets);
                // Running after the merge lets usage data attach to entries that were supplied
                // only by the UserData walk.
                GetAssetUsageInfo(mc, softwareAssets, regKeyARPCache);
                // This pass writes Package Code and Package Name, keys that no earlier pass in
                // this class sets.
                GetAssetPackageInfo(mc, softwareAssets, regKeyPackage);

                // Running last means the Name and Version values read here already include every
                // merge. The extra registry reads happen only for entries whose names pass the two
                // checks.
                GetThirdPartyDeviceIDs(mc, softwareAssets);

                // The list is returned from inside the using block, so the ManagementClass is
                // disposed as the method exits.
                return softwareAssets;
            }
        }

        /// <summary>
        /// Adds a SoftwareID for LogMeIn and TeamViewer entries that are already in the list. The
        /// LogMeIn match is exact and case-insensitive; the TeamViewer match is by case-insensitive
        /// prefix.
        /// </summary>
        private void GetThirdPartyDeviceIDs(ManagementClass mc, List<SoftwareAssetInformation> softwareAssets)
        {
            // Name is read with the indexer, not TryGetValue as Version is below, so this loop
            // relies on every asset carrying a Name entry.
            foreach (var softwareAsset in softwareAssets)
            {
                // This is an exact, case-insensitive comparison. A name with an edition or version
                // suffix does not match here; it is then tested only by the StartsWith branch
                // below.
                if (string.Equals(softwareAsset.properties["Name"], "LogMeIn", StringComparison.OrdinalIgnoreCase))
                {
                    // The same machine-wide value is read again for each matching entry, so every
                    // such entry receives the same ID.
                    var logMeInId = GetDWORDRegistryValue(mc, RegistryHive.LOCAL_MACHINE, @"SOFTWARE\LogMeIn\V5\WebSvc", "NumHostID");
                    // SoftwareID, with no space, is a different key from the "Software ID" that
                    // the Uninstall and UserData passes store, so an entry can carry both.
                    // ToString on the nullable gives the decimal number, and a failed read leaves
                    // the key unset.
                    if (logMeInId.HasValue) softwareAsset.properties["SoftwareID"] = logMeInId.ToString();
                }
                else if (softwareAsset.properties["Name"].StartsWith("TeamViewer", StringComparison.OrdinalIgnoreCase))
                {
                    // Without a non-null Version, the major version cannot be worked out, so no
                    // registry lookup is made and the entry is left as it is.
                    if (softwareAsset.properties.TryGetValue("Version", out var version) && version != null)
                    {
                        var teamViewerId = GetTeamViewerID(mc, version);
                        if (teamViewerId.HasValue) softwareAsset.properties["SoftwareID"] = teamViewerId.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the TeamViewer ClientID DWORD, or null when the version's first dot-separated
        /// part is not an integer or when neither key holds the value.
        /// </summary>
        private uint? GetTeamViewerID(ManagementClass mc, string version)
        {
            uint? ret = null;
            // Only the text before the first dot is parsed. For example, "15" with no dot still
            // gives 15 because Split returns the whole string, while an empty Version gives "",
            // which fails TryParse and leads to null.
            if (int
                .TryParse(version.Split('.')[0], out var majorVersion))
            {
                var appendix = string.Empty;
                // Majors below 10 keep their settings under a VersionN subkey. For example,
                // "9.0.1" gives TeamViewer\Version9, while "15.2" uses the TeamViewer key itself.
                if (majorVersion < 10)
                    appendix = $@"\Version{majorVersion}";
                // Both paths end in the same appendix. For example, major 9 gives a path ending in
                // \Version9 under the Wow6432Node root and under the native root alike, while
                // major 15 reads the bare key in both.
                var subKey64Bit = @"SOFTWARE\Wow6432Node\TeamViewer" + appendix;
                var subKey32Bit = @"SOFTWARE\TeamViewer" + appendix;
                // The Wow6432Node path is tried first, and the native path is read only when that
                // read fails.
                ret = GetDWORDRegistryValue(mc, RegistryHive.LOCAL_MACHINE, subKey64Bit, "ClientID");
                if (!ret.HasValue) ret = GetDWORDRegistryValue(mc, RegistryHive.LOCAL_MACHINE, subKey32Bit, "ClientID");
            }

            // This stays null when the major version does not parse, because ret keeps its initial
            // value.
            return ret;
        }

        /// <summary>
        /// These are the predefined-key handles that StdRegProv takes in hDefKey.
        /// </summary>
        private enum RegistryHive : uint
        {
            CLASSES_ROOT = 0x80000000,
            CURRENT_USER = 0x80000001,
            LOCAL_MACHINE = 0x80000002,
            USERS = 0x80000003,
            CURRENT_CONFIG = 0x80000005
        }

        /// <summary>
        /// A nonzero ReturnValue means the key or value could not be read, and null is returned.
        /// The WMI call itself can still throw.
        /// </summary>
        private uint? GetDWORDRegistryValue(ManagementClass mc, RegistryHive hive, string subkey, string value)
        {
            uint? ret = null;
            // A new parameter object is fetched on every call, so this helper shares no parameter
            // state with the loops that reuse theirs.
            var inParams = mc.GetMethodParameters("GetDWORDValue");
            inParams["hDefKey"] = (uint)hive;
            inParams["sSubKeyName"] = subkey;
            inParams["sValueName"] = value;
            using (var outParams = mc.InvokeMethod("GetDWORDValue", inParams, DefaultWmiProvider.GlobalInvokeMethodOptions))
            {
                // Both ReturnValue and uValue are unboxed directly to uint, so the boxed values
                // must be exactly that type. uValue is read only after a zero ReturnValue.
                if ((uint)outParams["ReturnValue"] == 0)
                    ret = (uint)outParams["uValue"];
            }

            return ret;
        }

        /// <summary>
        /// Reads one Uninstall root. Entries without a non-empty DisplayName are skipped. An entry
        /// whose name is already in the list is merged into the existing one instead of being added
        /// again, so the 32- and 64-bit views collapse to one entry per name.
        /// </summary>
        private void GetAssets(ManagementClass mc, List<SoftwareAssetInformation> softwareAssets,
            List<SoftwareAssetInformation> hotfixUpdateInstallDateAssets, string regKey)
        {
            // The regKey parameter hides the UserData field of the same name. Here it holds one of
            // the Uninstall roots passed in by the caller.
            var inParams = mc.GetMethodParameters("EnumKey");
            inParams["hDefKey"] = theHive; //Constant
            inParams["sSubKeyName"] = regKey;
            // outParams is declared outside the try so the finally block can dispose it whether
            // enumeration succeeded, threw, or a later per-key error is rethrown.
            ManagementBaseObject outParams = null;
            try
            {
                // A failed root enumeration is logged and the method returns with nothing added,
                // so one missing view does not abort the whole inventory.
                try
                {
                    outParams = mc.InvokeMethod("EnumKey", inParams, DefaultWmiProvider.GlobalInvokeMethodOptions);
                    if (logger.IsDebugEnabled)
                        foreach (PropertyData p in outParams.Properties)
                            logger.DebugFormat("GetAssets: outParams name({0}) value({1})", p.Name, p.Type);
                }
                catch (Exception e)
                {
                    logger.ErrorFormat("GetAssets: error({0})", e);
                }

                // A null outParams means the enumeration threw, and a null sNames means no subkey
                // names came back. In either case this root adds nothing.
                if (outParams != null && outParams["sNames"] != null)
                {
                    //Need to get all properties for each asset
                    var inParams1 = mc.GetMethodParameters("GetStringValue");
                    inParams1["hDefKey"] = theHive; //Constant
                    var inParams2 = mc.GetMethodParameters("GetDWORDValue");
                    inParams2["hDefKey"] = theHive; //Constant
                    var inParams3 = mc.GetMethodParameters("EnumValues");
                    inParams3["hDefKey"] = theHive; //Constant
                    // The counter starts at zero and is incremented before the check, so the first
                    // refresh happens at the 50th subkey, before any of that key's reads.
                    var tickCount = 0;
                    foreach (var softwareId in (string[])outParams["sNames"])
                    {
                        tickCount++;
                        // Every 50th subkey, the parameter objects are recreated and hDefKey is
                        // set again, because the subkey and value names are reset each time
                        // anyway.
                        if (tickCount % inParamRefreshInterval == 0)
                        {
                            inParams1 = mc.GetMethodParameters("GetStringValue");
                            inParams1["hDefKey"] = theHive; //Constant
                            inParams2 = mc.GetMethodParameters("GetDWORDValue");
                            inParams2["hDefKey"] = theHive; //Constant
                            inParams3 = mc.GetMethodParameters("EnumValues");
                            inParams3["hDefKey"] = theHive; //Constant
                        }

                        try
                        {
                            // The Uninstall roots have no trailing separator, so one backslash is
                            // added. For example, a subkey named App1 becomes
                            // ...\CurrentVersion\Uninstall\App1.
                            var subKey = regKey + @"\" + softwareId;
                            inParams1["sSubKeyName"] = subKey;
                            inParams2["sSubKeyName"] = subKey;
                            inParams3["sSubKeyName"] = subKey;

                            // EnumValues lists value names only. The values are then read one at a
                            // time through the shared inParams1 and inParams2, whose sSubKeyName
                            // was just set for this key.
                            using (var outParams3 = mc.InvokeMethod("EnumValues", inParams3,
                                DefaultWmiProvider.GlobalInvokeMethodOptions))
                            {
                                // A subkey with no values returns null sNames and is skipped
                                // entirely.
                                if (outParams3["sNames"] != null)
                                {
                                    // Listing the value names once lets each optional value be
                                    // read only when it exists, which avoids a failing
                                    // GetStringValue call per missing value.
                                    var valueNames = new HashSet<string>();
                                    // The set uses the default case-sensitive string comparer, so
                                    // a value stored under a differently cased name, such as
                                    // "displayname", counts as absent.
                                    foreach (var valueName in (string[])outParams3["sNames"]) valueNames.Add(valueName);
                                    if (valueNames.Contains("DisplayName"))
                                    {
                                        inParams1["sValueName"] = "DisplayName";
                                        using (var outParams1 = mc.InvokeMethod("GetStringValue", inParams1,
                                                   DefaultWmiProvider.GlobalInvokeMethodOptions))
                                        {
                                            // If sValue comes back null or empty, the whole key is
                                            // skipped and none of its other values are read.
                                            var softwareName = (string)outParams1["sValue"];
                                            if (!string.IsNullOrEmpty(softwareName))
                                            {
                                                // SoftwareAsset.Contains reports whether the name is
                                                // already listed and at which index. That index is
                                                // used only when matched is true.
                                                var softwareAssetsIndex = 0;
                                                var matched = SoftwareAsset.Contains(softwareAssets, softwareName,
                                                    out softwareAssetsIndex);
                                                var merge = false;
                                                if (matched)
                                                    merge = true;
                                                // A new object is built in both cases. When merging,
                                                // it is only the source handed to MergeInfo and is
                                                // never added itself.
                                                var softwareAssetInfo =
                                                    new SoftwareAssetInformation(softwareName);
                                                if (valueNames.Contains("Publisher"))
                                                {
                                                    inParams1["sValueName"] = "Publisher";
                                                    using (var outParams2 = mc.InvokeMethod("GetStringValue", inParams1,
                                                               DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                    {
                                                        // Whatever sValue holds is stored, null included, so
                                                        // Vendor can exist with a null value.
                                                        softwareAssetInfo.properties["Vendor"] = (string)outParams2["sValue"];
                                                    }
                                                }

                                                if (valueNames.Contains("DisplayVersion"))
                                                {
                                                    inParams1["sValueName"] = "DisplayVersion";
                                                    using (var outParams4 = mc.InvokeMethod("GetStringValue", inParams1,
                                                               DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                    {
                                                        softwareAssetInfo.properties["Version"] = (string)outParams4["sValue"];
                                                    }
                                                }

                                                if (valueNames.Contains("Language"))
                                                {
                                                    inParams2["sValueName"] = "Language";
                                                    using (var outParams6 = mc.InvokeMethod("GetDWORDValue", inParams2,

                                                               DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                    {
                                                        // The Language DWORD is turned into text by
                                                        // SoftwareAsset.GetLanguageString. Convert.ToUInt32
                                                        // maps a null uValue to 0 rather than throwing.
                                                        softwareAssetInfo.properties["Product Language"] =
                                                            SoftwareAsset.GetLanguageString(
                                                                Convert.ToUInt32(outParams6["uValue"]));
                                                    }
                                                }

                                                // The update list is consulted only when the key has
                                                // no InstallDate value at all. An InstallDate that
                                                // is present but empty or unparsable gets no
                                                // fallback from it.
                                                if (valueNames.Contains("InstallDate"))
                                                {
                                                    inParams1["sValueName"] = "InstallDate";
                                                    using (var outParams7 = mc.InvokeMethod("GetStringValue", inParams1,
                                                               DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                    {
                                                        var installDate = (string)outParams7["sValue"];
                                                        try
                                                        {
                                                            // A null or empty date is stored unchanged, so
                                                            // Install Date exists but carries no date.
                                                            if (string.IsNullOrEmpty(installDate))
                                                            {
                                                                softwareAssetInfo.properties["Install Date"] = installDate;
                                                            }
                                                            else
                                                            {
                                                                var dt = new DateTime();
                                                                // InstallDate is expected as yyyyMMdd. For example,
                                                                // "20230415" becomes 2023-04-15 with a time of
                                                                // 00:00:00, formatted as "2023-04-15 00:00:00Z". A
                                                                // short string throws ArgumentOutOfRangeException
                                                                // and a non-digit throws FormatException; both are
                                                                // only logged, and no date is set.
                                                                var year = int.Parse(installDate.Substring(0, 4));
                                                                var month = int.Parse(installDate.Substring(4, 2));
                                                                var day = int.Parse(installDate.Substring(6, 2));
                                                                // Digits that parse can still form an impossible
                                                                // date. For example, "20231301" gives month 13, and
                                                                // the constructor throws
                                                                // ArgumentOutOfRangeException, which is logged
                                                                // below.
                                                                dt = new DateTime(year, month, day);
                                                                // The "u" format does no time-zone conversion, so
                                                                // the date is written as parsed with a literal Z
                                                                // appended.
                                                                softwareAssetInfo.properties["Install Date"] = dt.ToString("u");
                                                            }
                                                        }
                                                        catch (FormatException)
                                                        {
                                                            logger.Debug(
                                                                "Could not parse Install Date for software applications. Server:"
                                                                + mc.Scope.Path.Server +
                                                                " Application Name: " + softwareName + " Install Date: " +
                                                                installDate);
                                                        }
                                                        catch (ArgumentOutOfRangeException)
                                                        {
                                                            logger.Debug(
                                                                "Could not parse Install Date for software applications. Server:"
                                                                + mc.Scope.Path.Server +
                                                                " Application Name: " + softwareName + " Install Date: " +
                                                                installDate);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    //attempt to get installed date from hotfix update assets info -- take asset info where the name contains the matched KB hotfix pattern
                                                    Regex regex1 = new Regex("[K][B]\\d{7}");

                                                    // The pattern needs an uppercase K and B followed by
                                                    // exactly seven digits, with no anchors. "Update
                                                    // (KB1234567)" yields KB1234567, a longer run such
                                                    // as KB12345678 yields its first seven digits, and a
                                                    // lowercase kb or only six digits gives no match.
                                                    Match match = regex1.Match(softwareName);

                                                    if (match.Success)
                                                    {
                                                        // The update entries are searched with an ordinal,
                                                        // case-sensitive Contains on their names, and the
                                                        // first hit wins. Because the WOW6432Node Updates
                                                        // root was read first, its entries take precedence.
                                                        var matchedHotfixUpdateAsset =
                                                            hotfixUpdateInstallDateAssets.FirstOrDefault(x =>
                                                                x.properties["Name"].Contains(match.Value));

                                                        if (matchedHotfixUpdateAsset != null)
                                                        {
                                                            softwareAssetInfo.properties["Install Date"] =
                                                                matchedHotfixUpdateAsset.properties["Install Date"];
                                                        }
                                                    }
                                                }

                                                if (valueNames.Contains("InstallLocation"))
                                                {
                                                    inParams1["sValueName"] = "InstallLocation";
                                                    using (var outParams8 = mc.InvokeMethod("GetStringValue", inParams1,
                                                               DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                    {
                                                        softwareAssetInfo.properties["Install Location"] =
                                                            (string)outParams8["sValue"];
                                                    }
                                                }

                                                if (valueNames.Contains("InstallSource"))
                                                {
                                                    inParams1["sValueName"] = "InstallSource";
                                                    using (var outParams9 = mc.InvokeMethod("GetStringValue", inParams1,
                                                               DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                    {
                                                        softwareAssetInfo.properties["Install Source"] =
                                                            (string)outParams9["sValue"];
                                                    }
                                                }

                                                // The registry subkey name is kept as the Software
                                                // ID. When entries merge, MergeInfo decides which
                                                // one survives.
                                                softwareAssetInfo.properties["Software ID"] = softwareId;

                                                // Matching is by display name only, so two different
                                                // products with the same DisplayName end up as one
                                                // entry.
                                                if (merge) //Merge info to existing
                                                    SoftwareAsset.MergeInfo(softwareAssets[softwareAssetsIndex],
                                                        softwareAssetInfo);
                                                else //Create new entry
                                                    softwareAssets.Add(softwareAssetInfo);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Only the exact message "Not found " (with its trailing space) is
                            // tolerated, so a key that vanishes during the scan is skipped. Every
                            // other error aborts the whole scan.
                            var s = e.Message;
                            if (e.Message != "Not found ")
                                throw;
                        }
                    }
                }
            }
            finally
            {
                // The dispose is done here rather than through using, because outParams is
                // assigned inside the inner try and must outlive it.
                if (outParams != null) outParams.Dispose();
            }
        }

        /// <summary>
        /// Walks the Updates tree two levels deep and, where a key has InstalledDate, records one
        /// entry per key under the key's own name. Unlike GetAssets, a failing root EnumKey is not
        /// caught here.
        /// </summary>
        private void GetHotfixUpdateInstallDate(ManagementClass mc, List<SoftwareAssetInformation> softwareAssets,
            string regKey)
        {
            //Need to get all properties for each asset
            var inParams1 = mc.GetMethodParameters("GetStringValue");
            // inParams3 is created once and never refreshed. RetrieveInstallDate overwrites its
            // sSubKeyName on every call, so this one object serves every key.
            var inParams3 = mc.GetMethodParameters("EnumValues");
            var enumKeyParams = mc.GetMethodParameters("EnumKey");
            enumKeyParams["hDefKey"] = theHive; //Constant
            enumKeyParams["sSubKeyName"] = regKey;
            // This root EnumKey sits outside any try. Unlike in GetAssets, an exception here
            // leaves GetSoftwareAssets before any Uninstall pass runs.
            using (var enumKeyOutParams = mc.InvokeMethod("EnumKey", enumKeyParams,
                       DefaultWmiProvider.GlobalInvokeMethodOptions))
            {
                inParams1["hDefKey"] = theHive; //Constant
                inParams3["hDefKey"] = theHive; //Constant
                if (enumKeyOutParams["sNames"] != null)
                {
                    foreach (var softwareId in (string[])enumKeyOutParams["sNames"])
                    {
                        // The try wraps one first-level key. A "Not found " raised anywhere in
                        // that key's subtree abandons the rest of it, and the loop moves on to the
                        // next first-level key.
                        try
                        {
                            //Get keys under Microsoft Updates
                            enumKeyParams = mc.GetMethodParameters("EnumKey");
                            // A new EnumKey object is made for each first-level key. It is then
                            // reused for the third-level enumerations below, with its sSubKeyName
                            // overwritten each time.
                            enumKeyParams["hDefKey"] = theHive; //Constant
                            enumKeyParams["sSubKeyName"] = regKey + @"\" + softwareId;
                            using (var enumKeyOutParamsLevel2 = mc.InvokeMethod("EnumKey", enumKeyParams,
                                       DefaultWmiProvider.GlobalInvokeMethodOptions))
                            {
                                // A fresh GetStringValue object with hDefKey set is made here, and
                                // again before each third-level walk. RetrieveInstallDate then
                                // sets its subkey and value name.
                                inParams1 = mc.GetMethodParameters("GetStringValue");
                                inParams1["hDefKey"] = theHive; //Constant
                                if (enumKeyOutParamsLevel2["sNames"] != null)
                                {
                                    foreach (var msUpdateId in (string[])enumKeyOutParamsLevel2["sNames"])
                                    {
                                        // Every second-level key is checked for InstalledDate,
                                        // KB-named or not. For Updates\A\B\KB1234567, B is checked
                                        // here and then descended, and KB1234567 is checked by the
                                        // inner call.
                                        RetrieveInstallDate(mc, softwareAssets, regKey + @"\" + softwareId, msUpdateId, inParams1,
                                            inParams3);

                                        // Names that start with KB are treated as leaves. Any
                                        // other name is descended one more level, and its children
                                        // are read as KB entries as well.
                                        if (!msUpdateId.StartsWith("KB"))
                                        {
                                            //this will make sure that we do not index out of bounds since KB are at lowest level as they are directly contained in wininstallers folder
                                            enumKeyParams["hDefKey"] = theHive; //Constant
                                            // The third-level path joins both names, such as
                                            // Updates\A\B. The StartsWith check above is
                                            // case-sensitive and culture-sensitive, so a key named
                                            // "kb..." is still descended.
                                            enumKeyParams["sSubKeyName"] =
                                                regKey + @"\" + softwareId + @"\" + msUpdateId;
                                            using (var enumKeyOutParamsLevel3 = mc.InvokeMethod("EnumKey", enumKeyParams,
                                                       DefaultWmiProvider.GlobalInvokeMethodOptions))
                                            {
                                                inParams1 = mc.GetMethodParameters("GetStringValue");
                                                inParams1["hDefKey"] = theHive; //Constant
                                                if (enumKeyOutParamsLevel3["sNames"] != null)
                                                {
                                                    foreach (var msUpdateKBId in (string[])enumKeyOutParamsLevel3["sNames"])
                                                    {
                                                        // The walk stops here; keys below the third level
                                                        // are never enumerated.
                                                        RetrieveInstallDate(mc, softwareAssets,
                                                            regKey + @"\" + softwareId + @"\" + msUpdateId, msUpdateKBId, inParams1,
                                                            inParams3);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            var s = e.Message;
                            if (e.Message != "Not found ")
                                throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an entry named after subKey only when the key has an InstalledDate value. The entry
        /// is added even if the date fails to parse, in which case it has no Install Date.
        /// </summary>
        private void RetrieveInstallDate(ManagementClass mc, List<SoftwareAssetInformation> softwareAssets,
            string keyBase, string subKey, ManagementBaseObject inParamsForGetString,
            ManagementBaseObject inParamsForEnumValues)
        {
            try
            {
                // keyBase is the parent path and subKey is the leaf. The entry is named after the
                // leaf alone, such as KB1234567, while the full path appears only in the log line.
                var subKeyCompositePath = keyBase + @"\" + subKey;
                inParamsForGetString["sSubKeyName"] = subKeyCompositePath;
                inParamsForEnumValues["sSubKeyName"] = subKeyCompositePath;

                using (var outParams3 =
                       mc.InvokeMethod("EnumValues", inParamsForEnumValues,
                           DefaultWmiProvider.GlobalInvokeMethodOptions))
                {
                    if (outParams3["sNames"] != null)
                    {
                        var valueNames = new HashSet<string>();
                        foreach (var valueName in (string[])outParams3["sNames"]) valueNames.Add(valueName);
                        if (valueNames.Contains("InstalledDate"))
                        {
                            //create software asset info for the hotfix update to be queried later for install date if there is no install date for a corresponding app
                            var hotfixUpdateSoftwareInfo = new SoftwareAssetInformation(subKey);
                            // The entry is created only after InstalledDate is known to exist, so
                            // keys without that value leave nothing in the update list.
                            inParamsForGetString["sValueName"] = "InstalledDate";
                            using (var outParams1 =
                                   mc.InvokeMethod("GetStringValue", inParamsForGetString,
                                       DefaultWmiProvider.GlobalInvokeMethodOptions))
                            {
                                var installDate = (string)outParams1["sValue"];
                                try
                                {
                                    if (string.IsNullOrEmpty(installDate))
                                    {
                                        hotfixUpdateSoftwareInfo.properties["Install Date"] = installDate;
                                    }
                                    else
                                    {
                                        // Unlike the Uninstall dates, this one is parsed freely
                                        // with the invariant culture, for example "4/15/2023" or
                                        // "2023-04-15", and is not sliced as yyyyMMdd.
                                        var dt = DateTime.Parse(installDate,
                                            System.Globalization.CultureInfo.InvariantCulture);
                                        // Both date sources end in the same "u" format, so an
                                        // Install Date copied from an update looks the same as one
                                        // read from InstallDate.
                                        hotfixUpdateSoftwareInfo.properties["Install Date"] = dt.ToString("u");
                                    }
                                }
                                catch (FormatException)
                                {
                                    logger.Debug(
                                        "Could not parse Install Date for software applications. Server:" +
                                        mc.Scope.Path.Server +
                                        " Application Name: " + subKeyCompositePath + " Install Date: " +
                                        installDate);
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                    logger.Debug(
                                        "Could not parse Install Date for software applications. Server:" +
                                        mc.Scope.Path.Server +
                                        " Application Name: " + subKeyCompositePath + " Install Date: " +
                                        installDate);
                                }
                            }

                            // If GetStringValue itself throws, this Add is skipped, because
                            // control leaves through the outer catch.
                            softwareAssets.Add(hotfixUpdateSoftwareInfo);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                var s = e.Message;
                if (e.Message != "Not found ")
                    throw;
            }
        }

        /// <summary>
        /// For each ARPCache subkey, the usage fields are copied onto the asset that
        /// SoftwareAsset.MatchUsageInfo picks by the cached name. Subkeys that match nothing are
        /// ignored.
        /// </summary>
        private void GetAssetUsageInfo(ManagementClass mc, List<SoftwareAssetInformation> softwareAssets, string regKey)
        {
            // This root EnumKey is outside the per-subkey try, so an error enumerating ARPCache
            // itself propagates out of GetSoftwareAssets.
            var inParams1 = mc.GetMethodParameters("EnumKey");
            inParams1["hDefKey"] = theHive; //Constant
            inParams1["sSubKeyName"] = regKey;
            // One GetBinaryValue object is reused for every subkey, and both its subkey and value
            // name are set again on each pass.
            var inParams2 = mc.GetMethodParameters("GetBinaryValue");
            inParams2["hDefKey"] = theHive; //Constant
            using (var outParams1 = mc.InvokeMethod("EnumKey", inParams1, DefaultWmiProvider.GlobalInvokeMethodOptions))
            {
                if (outParams1["sNames"] != null)
                    foreach (var name in (string[])outParams1["sNames"])
                        try
                        {
                            inParams2["sSubKeyName"] = regKey + @"\" + name;
                            inParams2["sValueName"] = "SlowInfoCache";
                            using (var outParams2 = mc.InvokeMethod("GetBinaryValue", inParams2,
                                       DefaultWmiProvider.GlobalInvokeMethodOptions))
                            {
                                // uValue holds the raw bytes. A null means no data came back, and
                                // the subkey is skipped.
                                var bytes = (byte[])outParams2["uValue"];
                                if (bytes != null)
                                {
                                    var info = GetInfoCache(bytes);
                                    var index = 0;
                                    // A blob whose HasName is false, or whose name is all NULs,
                                    // ends with an empty Name and never matches.
                                    // SoftwareAsset.MatchUsageInfo decides which asset, if any,
                                    // receives the data.
                                    if (!string.IsNullOrEmpty(info.Name) &&
                                        SoftwareAsset.MatchUsageInfo(softwareAssets, info.Name, out index))
                                    {
                                        // LastUsed and Frequency are written with the default
                                        // ToString, so the text follows the current culture of the
                                        // collecting machine. Values from a later ARPCache subkey
                                        // that matches the same asset overwrite these.
                                        softwareAssets[index].properties["Last Used"] = info.LastUsed.ToString();
                                        softwareAssets[index].properties["Times Used"] = info.Frequency.ToString();
                                        // The cached Name is a file path, which is why it is
                                        // stored as the executable path.
                                        softwareAssets[index].properties["Executable Path"] = info.Name;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            var s = e.Message;
                            if (e.Message != "Not found ")
                                throw;
                        }
            }
        }

        /// <summary>
        /// Uses HKEY_CLASSES_ROOT Installer\Products and enriches only the existing entries whose
        /// name matches ProductName. Products that are not already inventoried are never added.
        /// </summary>
        private void GetAssetPackageInfo(ManagementClass mc, List<SoftwareAssetInformation> softwareAssets,
            string regKeyPackage)
        {
            // Every parameter object in this method, including the refreshed ones in the loop,
            // targets HKEY_CLASSES_ROOT through theHiveClassesRoot.
            var inParams1 = mc.GetMethodParameters("GetStringValue");
            inParams1["hDefKey"] = theHiveClassesRoot; //Constant
            var inParams2 = mc.GetMethodParameters("EnumValues");
            inParams2["hDefKey"] = theHiveClassesRoot; //Constant
            var enumKeyParams = mc.GetMethodParameters("EnumKey");
            enumKeyParams["hDefKey"] = theHiveClassesRoot; //Constant
            enumKeyParams["sSubKeyName"] = regKeyPackage;
            using (var enumKeyOutParams =
                   mc.InvokeMethod("EnumKey", enumKeyParams, DefaultWmiProvider.GlobalInvokeMethodOptions))
            {
                if (enumKeyOutParams["sNames"] != null)
                {
                    // This counter runs across the whole Products list, not per parent key.
                    // Refreshes happen at the 50th, 100th and 150th product.
                    var tickCount = 0;
                    foreach (var softwareId in (string[])enumKeyOutParams["sNames"])
                    {
                        tickCount++;
                        if (tickCount % inParamRefreshInterval == 0)
                        {
                            inParams1 = mc.GetMethodParameters("GetStringValue");
                            inParams1["hDefKey"] = theHiveClassesRoot; //Constant
                            inParams2 = mc.GetMethodParameters("EnumValues");
                            inParams2["hDefKey"] = theHiveClassesRoot; //Constant
                        }

                        // The try wraps one product key, so a "Not found " on any of its reads
                        // skips only that product's remaining values.
                        try
                        {
                            // Only the EnumValues object gets the subkey here. inParams1 is
                            // pointed at the key only once ProductName is known to exist.
                            inParams2["sSubKeyName"] = regKeyPackage + @"\" + softwareId;
                            using (var outParams2 = mc.InvokeMethod("EnumValues", inParams2,
                                       DefaultWmiProvider.GlobalInvokeMethodOptions))
                            {
                                if (outParams2["sNames"] != null)
                                {
                                    var valueNames = new HashSet<string>();
                                    foreach (var valueName in (string[])outParams2["sNames"])
                                        valueNames.Add(valueName);
                                    if (valueNames.Contains("ProductName"))
                                    {
                                        var subKeyName = regKeyPackage + @"\" + softwareId;
                                        inParams1["sSubKeyName"] = subKeyName;
                                        inParams1["sValueName"] = "ProductName";
                                        var softwareName = string.Empty;
                                        using (var outParams1 = mc.InvokeMethod("GetStringValue", inParams1,
                                                   DefaultWmiProvider.GlobalInvokeMethodOptions))
                                        {
                                            softwareName = (string)outParams1["sValue"];
                                        }

                                        if (!string.IsNullOrEmpty(softwareName))
                                        {
                                            var softwareNameIndex = 0;
                                            // ProductName must match an existing entry by
                                            // SoftwareAsset.Contains, the same rule the Uninstall
                                            // passes use. The values below overwrite any earlier
                                            // value under the same key on that entry.
                                            if (SoftwareAsset.Contains(softwareAssets, softwareName, out softwareNameIndex))
                                            {
                                                if (valueNames.Contains("PackageCode"))
                                                {
                                                    // Package Code is read only when the PackageCode
                                                    // value is listed for the key.
                                                    inParams1["sValueName"] = "PackageCode";
                                                    using (var outParams3 = mc.InvokeMethod("GetStringValue", inParams1,
                                                               DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                    {
                                                        softwareAssets[softwareNameIndex]
                                                                .properties["Package Code"] =
                                                            (string)outParams3["sValue"];
                                                    }
                                                }

                                                // PackageName is read from the SourceList subkey
                                                // without first checking that it exists; a missing
                                                // key surfaces as a "Not found " error that skips
                                                // this product only.
                                                inParams1["sSubKeyName"] = subKeyName + @"\SourceList";
                                                inParams1["sValueName"] = "PackageName";
                                                using (var outParams4 = mc.InvokeMethod("GetStringValue", inParams1,
                                                           DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                {
                                                    // inParams1 is left pointing at SourceList. The next
                                                    // product sets its sSubKeyName again before any
                                                    // read, so no stale path carries over.
                                                    softwareAssets[softwareNameIndex].properties["Package Name"] =
                                                        (string)outParams4["sValue"];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            var s = e.Message;
                            if (e.Message != "Not found ")
                                throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the path UserData\&lt;SID&gt;\Products\&lt;code&gt;\InstallProperties. Every
        /// product with a DisplayName is added here, so duplicates by name are left for
        /// SoftwareAsset.Merge to resolve.
        /// </summary>
        private void GetAssetsAlternate(ManagementClass mc, List<SoftwareAssetInformation> softwareAssets, string regKey)
        {
            //Need to get all properties for each asset
            var inParams1 = mc.GetMethodParameters("GetStringValue");
            // Paths here join regKey and the SID key directly, relying on regKey's trailing
            // backslash. For example, UserData\ followed by a SID key gives ...\UserData\<SID>.
            var inParams2 = mc.GetMethodParameters("EnumValues");
            var enumKeyParams = mc.GetMethodParameters("EnumKey");
            enumKeyParams["hDefKey"] = theHive; //Constant
            enumKeyParams["sSubKeyName"] = regKey;
            using (var enumKeyOutParams = mc.InvokeMethod("EnumKey", enumKeyParams,
                       DefaultWmiProvider.GlobalInvokeMethodOptions))
            {
                inParams1["hDefKey"] = theHive; //Constant
                inParams2["hDefKey"] = theHive; //Constant
                if (enumKeyOutParams["sNames"] != null)
                {
                    foreach (var softwareId in (string[])enumKeyOutParams["sNames"])
                    {
                        // The try wraps one SID. A "Not found " anywhere under that SID abandons
                        // the rest of its products, and the loop continues with the next SID.
                        try
                        {
                            // A new EnumKey object is made per SID and then reused to enumerate
                            // each Products key under it.
                            enumKeyParams = mc.GetMethodParameters("EnumKey");
                            enumKeyParams["hDefKey"] = theHive; //Constant
                            enumKeyParams["sSubKeyName"] = regKey + softwareId;
                            using (var enumKeyOutParams2 = mc.InvokeMethod("EnumKey", enumKeyParams,
                                       DefaultWmiProvider.GlobalInvokeMethodOptions))
                            {
                                inParams1 = mc.GetMethodParameters("GetStringValue");
                                inParams1["hDefKey"] = theHive; //Constant
                                // Any child whose name contains Products is walked. Both an exact
                                // Products key and longer names holding that word get enumerated.
                                if (enumKeyOutParams2["sNames"] != null)
                                    foreach (var ver in (string[])enumKeyOutParams2["sNames"])
                                        if (ver.Contains("Products"))
                                        {
                                            // tickCount restarts for each Products key, so the
                                            // 50-item refresh counts per key rather than across
                                            // the whole walk.
                                            var tickCount = 0;
                                            // This gives ...\UserData\<SID>\Products, whose
                                            // children are product-code keys.
                                            enumKeyParams["sSubKeyName"] = regKey + softwareId + @"\" + ver;
                                            using (var outParams1 = mc.InvokeMethod("EnumKey", enumKeyParams,

                                                       DefaultWmiProvider.GlobalInvokeMethodOptions))
                                            {
                                                if (outParams1["sNames"] != null)
                                                {
                                                    foreach (var packCode in (string[])outParams1["sNames"])
                                                    {
                                                        tickCount++;
                                                        if (tickCount % inParamRefreshInterval == 0)
                                                        {
                                                            inParams1 = mc.GetMethodParameters("GetStringValue");
                                                            inParams1["hDefKey"] = theHive; //Constant
                                                            inParams2 = mc.GetMethodParameters("EnumValues");
                                                            inParams2["hDefKey"] = theHive; //Constant
                                                        }

                                                        // Values are read from the InstallProperties child
                                                        // of each product-code key, not from the
                                                        // product-code key itself.
                                                        inParams2["sSubKeyName"] = regKey + softwareId + @"\"
                                                                                   + ver + @"\"
                                                                                   + packCode + @"\InstallProperties";
                                                        using (var outParams2 = mc.InvokeMethod("EnumValues", inParams2,
                                                                   DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                        {
                                                            if (outParams2["sNames"] != null)
                                                            {
                                                                var valueNames = new HashSet<string>();
                                                                foreach (var valueName in (string[])outParams2["sNames"])
                                                                    valueNames.Add(valueName);
                                                                if (valueNames.Contains("DisplayName"))
                                                                {
                                                                    // inParams1 is pointed at the same InstallProperties
                                                                    // path only after DisplayName is known to exist. It
                                                                    // keeps that path for the optional reads that
                                                                    // follow.
                                                                    inParams1["sSubKeyName"] = regKey + softwareId + @"\"
                                                                                               + ver + @"\"
                                                                                               + packCode +
                                                                                               @"\InstallProperties";
                                                                    inParams1["sValueName"] = "DisplayName";
                                                                    var softwareName = string.Empty;
                                                                    using (var outparams1 = mc.InvokeMethod("GetStringValue", inParams1,
                                                                               DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                                    {
                                                                        softwareName = (string)outparams1["sValue"];
                                                                    }

                                                                    if (!string.IsNullOrEmpty(softwareName))
                                                                    {
                                                                        var softwareAssetInfo =
                                                                            new SoftwareAssetInformation(softwareName);
                                                                        if (valueNames.Contains("Publisher"))
                                                                        {
                                                                            inParams1["sValueName"] = "Publisher";
                                                                            using (var outParams3 = mc.InvokeMethod("GetStringValue",
                                                                                       inParams1, DefaultWmiProvider
                                                                                           .GlobalInvokeMethodOptions))
                                                                            {
                                                                                softwareAssetInfo.properties["Vendor"] =
                                                                                    (string)outParams3["sValue"];
                                                                            }
                                                                        }

                                                                        if (valueNames.Contains("DisplayVersion"))
                                                                        {
                                                                            inParams1["sValueName"] = "DisplayVersion";
                                                                            using (var outParams4 = mc.InvokeMethod("GetStringValue",
                                                                                       inParams1, DefaultWmiProvider
                                                                                           .GlobalInvokeMethodOptions))
                                                                            {
                                                                                softwareAssetInfo.properties["Version"] =
                                                                                    (string)outParams4["sValue"];
                                                                            }
                                                                        }

                                                                        if (valueNames.Contains("InstallDate"))
                                                                        {
                                                                            inParams1["sValueName"] = "InstallDate";
                                                                            var dateString = string.Empty;
                                                                            using (var outParams5 = mc.InvokeMethod("GetStringValue",
                                                                                       inParams1,
                                                                                       DefaultWmiProvider
                                                                                           .GlobalInvokeMethodOptions))
                                                                            {
                                                                                dateString = (string)outParams5["sValue"];
                                                                            }

                                                                            try
                                                                            {
                                                                                if (string.IsNullOrEmpty(dateString))
                                                                                {
                                                                                    softwareAssetInfo.properties[
                                                                                            "Install Date"] =
                                                                                        dateString;
                                                                                }
                                                                                else
                                                                                {
                                                                                    // This uses the same yyyyMMdd slicing as GetAssets.
                                                                                    // "20190102" gives 2019-01-02 00:00:00Z, while a
                                                                                    // value like "1/2/2019" fails on the first
                                                                                    // four-character slice with FormatException.
                                                                                    var dt = new DateTime();
                                                                                    var year = int.Parse(dateString.Substring(0, 4));
                                                                                    var month = int.Parse(dateString.Substring(4, 2));
                                                                                    var day = int.Parse(dateString.Substring(6, 2));
                                                                                    dt = new DateTime(year, month, day);
                                                                                    softwareAssetInfo.properties[
                                                                                            "Install Date"]
                                                                                        = dt.ToString("u");
                                                                                }
                                                                            }
                                                                            catch (FormatException)
                                                                            {
                                                                                logger.Debug(
                                                                                    "Could not parse Install Date for software applications. Server:"
                                                                                    + mc.Scope.Path.Server +
                                                                                    " Application Name: " + softwareName +
                                                                                    " Install Date: " + dateString);
                                                                            }
                                                                            catch (ArgumentOutOfRangeException)
                                                                            {
                                                                                logger.Debug(
                                                                                    "Could not parse Install Date for software applications. Server:"
                                                                                    + mc.Scope.Path.Server +
                                                                                    " Application Name: " + softwareName +
                                                                                    " Install Date: " + dateString);
                                                                            }
                                                                        }

                                                                        if (valueNames.Contains("InstallLocation"))
                                                                        {
                                                                            inParams1["sValueName"] = "InstallLocation";
                                                                            using (var outParams6 = mc.InvokeMethod("GetStringValue",
                                                                                       inParams1, DefaultWmiProvider
                                                                                           .GlobalInvokeMethodOptions))
                                                                            {
                                                                                softwareAssetInfo
                                                                                        .properties["Install Location"] =
                                                                                    (string)outParams6["sValue"];
                                                                            }
                                                                        }

                                                                        if (valueNames.Contains("InstallSource"))
                                                                        {
                                                                            inParams1["sValueName"] = "InstallSource";
                                                                            using (var outParams7 = mc.InvokeMethod("GetStringValue",
                                                                                       inParams1, DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                                            {
                                                                                softwareAssetInfo
                                                                                        .properties["Install Source"] =
                                                                                    (string)outParams7["sValue"];
                                                                            }
                                                                        }

                                                                        // Unlike the Uninstall pass, this walk stores
                                                                        // LocalPackage directly on the new entry.
                                                                        if (valueNames.Contains("LocalPackage"))
                                                                        {
                                                                            inParams1["sValueName"] = "LocalPackage";
                                                                            using (var outParams8 = mc.InvokeMethod("GetStringValue",
                                                                                       inParams1,
                                                                                       DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                                            {
                                                                                softwareAssetInfo
                                                                                        .properties["Local Package"] =
                                                                                    (string)outParams8["sValue"];
                                                                            }
                                                                        }

                                                                        // The Software ID here is the product's own key name
                                                                        // under Products.
                                                                        softwareAssetInfo.properties["Software ID"] =
                                                                            packCode;

                                                                        // Every qualifying product is appended, even when an
                                                                        // entry of the same name was added earlier in this
                                                                        // walk under another SID.
                                                                        softwareAssets.Add(softwareAssetInfo);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                            }
                        }
                        catch (Exception e)
                        {
                            var s = e.Message;
                            if (e.Message != "Not found ")
                                throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the same UserData tree as GetAssetsAlternate but only adds installer details to
        /// entries already found by name in the Uninstall passes. It must run after those passes.
        /// </summary>
        private void GetLocalPackage(ManagementClass mc, List<SoftwareAssetInformation> softwareAssets, string regKey)
        {
            // The parameter objects are set up exactly as in GetAssetsAlternate. Only what is done
            // with each DisplayName differs.
            var inParams1 = mc.GetMethodParameters("GetStringValue");
            var inParams2 = mc.GetMethodParameters("EnumValues");
            var enumKeyParams = mc.GetMethodParameters("EnumKey");
            enumKeyParams["hDefKey"] = theHive; //Constant
            enumKeyParams["sSubKeyName"] = regKey;
            using (var enumKeyOutParams =
                   mc.InvokeMethod("EnumKey", enumKeyParams, DefaultWmiProvider.GlobalInvokeMethodOptions))
            {
                inParams1["hDefKey"] = theHive; //Constant
                inParams2["hDefKey"] = theHive; //Constant
                if (enumKeyOutParams["sNames"] != null)
                {
                    foreach (var softwareIdParent in (string[])enumKeyOutParams["sNames"])
                    {
                        // As in GetAssetsAlternate, the try wraps one SID, so a "Not found " ends
                        // that SID's products and the loop moves on to the next SID.
                        try
                        {
                            enumKeyParams = mc.GetMethodParameters("EnumKey");
                            enumKeyParams["hDefKey"] = theHive; //Constant
                            enumKeyParams["sSubKeyName"] = regKey + softwareIdParent;
                            using (var enumKeyOutParams2 = mc.InvokeMethod("EnumKey", enumKeyParams,
                                       DefaultWmiProvider.GlobalInvokeMethodOptions))
                            {
                                inParams1 = mc.GetMethodParameters("GetStringValue");
                                inParams1["hDefKey"] = theHive; //Constant
                                if (enumKeyOutParams2["sNames"] != null)
                                {
                                    foreach (var ver in (string[])enumKeyOutParams2["sNames"])
                                        if (ver.Contains("Products"))
                                        {
                                            // The refresh counter restarts for each Products key,
                                            // so it counts products within one key only.
                                            var tickCount = 0;
                                            enumKeyParams["sSubKeyName"] =
                                                regKey + softwareIdParent + @"\" + ver;
                                            using (var outParams1 = mc.InvokeMethod("EnumKey", enumKeyParams,
                                                       DefaultWmiProvider.GlobalInvokeMethodOptions))
                                            {
                                                if (outParams1["sNames"] != null)
                                                    foreach (var packCode in (string[])outParams1["sNames"])
                                                    {
                                                        tickCount++;
                                                        if (tickCount % inParamRefreshInterval == 0)
                                                        {
                                                            inParams1 = mc.GetMethodParameters("GetStringValue");
                                                            inParams1["hDefKey"] = theHive; //Constant
                                                            inParams2 = mc.GetMethodParameters("EnumValues");
                                                            inParams2["hDefKey"] = theHive; //Constant
                                                        }

                                                        inParams2["sSubKeyName"] = regKey + softwareIdParent + @"\"
                                                                                   + ver + @"\"
                                                                                   + packCode +
                                                                                   @"\InstallProperties";
                                                        using (var outParams2 = mc.InvokeMethod("EnumValues",
                                                                   inParams2, DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                        {
                                                            if (outParams2["sNames"] != null)
                                                            {
                                                                var valueNames = new HashSet<string>();
                                                                foreach (var valueName in (string[])outParams2["sNames"])
                                                                    valueNames.Add(valueName);
                                                                if (valueNames.Contains("DisplayName"))
                                                                {
                                                                    inParams1["sSubKeyName"] = regKey + softwareIdParent +
                                                                             @"\"
                                                                             + ver + @"\"
                                                                             + packCode +
                                                                             @"\InstallProperties";
                                                                    inParams1["sValueName"] = "DisplayName";
                                                                    var softwareName = string.Empty;
                                                                    using (var outparams1 = mc.InvokeMethod("GetStringValue",
                                                                               inParams1, DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                                    {
                                                                        softwareName = (string)outparams1["sValue"];
                                                                    }

                                                                    if (!string.IsNullOrEmpty(softwareName))
                                                                    {
                                                                        int softwareNameIndex;
                                                                        // A DisplayName with no entry in the list is ignored
                                                                        // here. For a match, each value read below
                                                                        // overwrites that entry's existing value under the
                                                                        // same key.
                                                                        if (SoftwareAsset.Contains(softwareAssets, softwareName,
                                                                                out softwareNameIndex))
                                                                        {
                                                                            if (valueNames.Contains("LocalPackage"))
                                                                            {
                                                                                inParams1["sValueName"] =
                                                                                    "LocalPackage";
                                                                                using (var outParams3 = mc.InvokeMethod(
                                                                                           "GetStringValue", inParams1,
                                                                                           DefaultWmiProvider
                                                                                               .GlobalInvokeMethodOptions))
                                                                                {
                                                                                    softwareAssets[softwareNameIndex]
                                                                                            .properties[
                                                                                                "Local Package"] =
                                                                                        (string)outParams3["sValue"];
                                                                                }
                                                                            }

                                                                            if (valueNames.Contains("ProductID"))
                                                                            {
                                                                                inParams1["sValueName"] = "ProductID";
                                                                                using (var outParams4 = mc.InvokeMethod("GetStringValue",
                                                                                           inParams1, DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                                                {
                                                                                    softwareAssets[softwareNameIndex]
                                                                                            .properties["Product ID"] =
                                                                                        (string)outParams4["sValue"];
                                                                                }
                                                                            }

                                                                            if (valueNames.Contains("RegCompany"))
                                                                            {
                                                                                inParams1["sValueName"] = "RegCompany";
                                                                                using (var outParams5 = mc.InvokeMethod("GetStringValue",
                                                                                           inParams1, DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                                                {
                                                                                    // RegCompany and RegOwner are stored under the
                                                                                    // longer keys "Registered Company" and "Registered
                                                                                    // Owner".
                                                                                    softwareAssets[softwareNameIndex]
                                                                                        .properties["Registered Company"
                                                                                        ] =
                                                                                            (string)outParams5["sValue"];
                                                                                }
                                                                            }

                                                                            if (valueNames.Contains("RegOwner"))
                                                                            {
                                                                                inParams1["sValueName"] = "RegOwner";
                                                                                using (var outParams6 = mc.InvokeMethod("GetStringValue",
                                                                                           inParams1, DefaultWmiProvider.GlobalInvokeMethodOptions))
                                                                                {
                                                                                    softwareAssets[softwareNameIndex]
                                                                                        .properties["Registered Owner"
                                                                                        ] =
                                                                                            (string)outParams6["sValue"];
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                            }
                                        }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            var s = e.Message;
                            if (e.Message != "Not found ")
                                throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This decodes an ARPCache SlowInfoCache binary value. Any exception, including one from a
        /// short or malformed blob, is swallowed, so the result is always non-null but may be
        /// partly filled.
        /// </summary>
        private SlowInfoCache GetInfoCache(byte[] bytes)
        {
            // The object is created before the try, so a partly decoded cache is still returned.
            var ic = new SlowInfoCache();
            // The try covers every index. A blob shorter than 5 bytes throws at the HasName check
            // and yields an object with every field at its default.
            try
            {
                // When byte 4 is not 1, no name or usage data is decoded. The caller checks for an
                // empty Name to skip such entries.
                ic.HasName = bytes[4] == 1 ? true : false;
                if (!ic.HasName) return ic;
                // The name is read as UTF-16 from offset 28 for 520 bytes (260 characters), and
                // trailing NULs are trimmed. A blob shorter than 548 bytes throws, and the empty
                // catch below then returns whatever fields were filled so far.
                ic.Name = Encoding.Unicode.GetString(bytes, 28, 520).Trim('\0');
                // The usage count is a little-endian 32-bit integer at offsets 24-27. For example,
                // bytes 05 00 00 00 give a frequency of 5.
                ic.Frequency = (bytes[27] << 24) | (bytes[26] << 16) | (bytes[25] << 8) | (bytes[24] << 0);
                // This is a little-endian 64-bit FILETIME at offsets 16-23. The unchecked shifts
                // keep a set top bit from overflowing the conversion.
                long time = unchecked(
                    ((long)(bytes[23]) << 56) |
                    ((long)(bytes[22]) << 48) |
                    ((long)(bytes[21]) << 40) |
                    ((long)(bytes[20]) << 32) |
                    ((long)(bytes[19]) << 24) |
                    ((long)(bytes[18]) << 16) |
                    ((long)(bytes[17]) << 8) |
                    (long)(bytes[16]) << 0);
                // FromFileTime converts to local time on the machine running this code, not on the
                // remote one. An out-of-range value throws and is swallowed by the catch below, so
                // LastUsed keeps its default.
                ic.LastUsed = DateTime.FromFileTime(time);
            }
            catch (Exception)
            {
            }

            return ic;
        }

        /// <summary>
        /// Gives a name-only, sorted list from both Uninstall views, using the root\default
        /// namespace on the given host.
        /// </summary>
        internal List<SoftwareAssetInformation> GetSoftwareAssetNamesOnly(string ipAddress)
        {
            var sw = new List<SoftwareAssetInformation>();
            // The host text goes straight into the path, so a host H gives \\H\root\default. No
            // ConnectionOptions are given, so the scope uses the default connection settings.
            var scope = new ManagementScope(@"\\" + ipAddress + @"\root\default");
            var mp = new ManagementPath("StdRegProv");
            using (var mc = new ManagementClass(scope, mp, null))
            {
                // This path reads no updates, UserData, usage or package data, and any error from
                // either root EnumKey propagates.
                GetAssetNamesOnly(mc, sw, regKey32);
                GetAssetNamesOnly(mc, sw, regKey64);
                // Sorting happens after both roots are merged, so the result follows
                // CompareSoftwareAssetInfoByName and not registry order.
                sw.Sort(SoftwareAsset.CompareSoftwareAssetInfoByName);
                return sw;
            }
        }

        /// <summary>
        /// Adds one entry per distinct non-empty DisplayName. A name that repeats is merged into
        /// the first entry found.
        /// </summary>
        private void GetAssetNamesOnly(ManagementClass mc, List<SoftwareAssetInformation> softwareAssets, string regKey)
        {
            var inParams = mc.GetMethodParameters("EnumKey");
            inParams["hDefKey"] = theHive; //Constant
            inParams["sSubKeyName"] = regKey;
            // The root EnumKey is outside the per-key try, so failing to enumerate either
            // Uninstall root aborts the whole call.
            using (var outParams = mc.InvokeMethod("EnumKey", inParams, DefaultWmiProvider.GlobalInvokeMethodOptions))
            {
                // The same variable is reused for GetStringValue. No EnumValues check comes first,
                // so a key without DisplayName reaches the read directly, and a null or empty
                // result adds nothing.
                inParams = mc.GetMethodParameters("GetStringValue");
                inParams["hDefKey"] = theHive; //Constant
                if (outParams["sNames"] != null)
                    foreach (var softwareId in (string[])outParams["sNames"])
                        try
                        {
                            // Paths are built with one added backslash, the same way as in
                            // GetAssets.
                            var subKeyName = regKey + @"\" + softwareId;
                            inParams["sSubKeyName"] = subKeyName;
                            inParams["sValueName"] = "DisplayName";
                            var softwareName = string.Empty;
                            using (var outParams2 = mc.InvokeMethod("GetStringValue", inParams, DefaultWmiProvider.GlobalInvokeMethodOptions))
                            {
                                softwareName = (string)outParams2["sValue"];
                            }

                            if (!string.IsNullOrEmpty(softwareName))
                            {
                                var softwareAssetsIndex = 0;
                                var matched = SoftwareAsset.Contains(softwareAssets, softwareName, out softwareAssetsIndex);
                                var merge = false;
                                if (matched)
                                {
                                    // If a repeated name equals its own subkey name, that key is
                                    // skipped and the scan moves on to the next key in this root.
                                    if (softwareName == softwareId) continue;
                                    merge = true;
                                }

                                // As in GetAssets, the new object carries only the name. When
                                // merging, it goes to MergeInfo and is then dropped.
                                var softwareAssetInfo = new SoftwareAssetInformation(softwareName);
                                if (merge) //Merge info to existing
                                    SoftwareAsset.MergeInfo(softwareAssets[softwareAssetsIndex], softwareAssetInfo);
                                else //Create new entry
                                    softwareAssets.Add(softwareAssetInfo);
                            }
                        }
                        catch (Exception e)
                        {
                            var s = e.Message;
                            if (e.Message != "Not found ")
                                throw;
                        }
            }
        }

    }
}
