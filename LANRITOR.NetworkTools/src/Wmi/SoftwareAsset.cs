using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// The list rules of the software inventory: entries are one per name (compared without
    /// case), and a later source only fills in values the entry does not have yet.
    /// </summary>
    public static class SoftwareAsset
    {
        private static string Name(SoftwareAssetInformation asset)
        {
            string name;
            return asset.properties.TryGetValue("Name", out name) ? name : null;
        }

        public static bool Contains(List<SoftwareAssetInformation> softwareAssets, string name, out int index)
        {
            index = softwareAssets.FindIndex(a => string.Equals(Name(a), name, StringComparison.OrdinalIgnoreCase));
            return index >= 0;
        }

        public static void MergeInfo(SoftwareAssetInformation target, SoftwareAssetInformation source)
        {
            foreach (KeyValuePair<string, string> property in source.properties)
            {
                string existing;
                if (!target.properties.TryGetValue(property.Key, out existing) || string.IsNullOrEmpty(existing))
                    target.properties[property.Key] = property.Value;
            }
        }

        public static void Merge(List<SoftwareAssetInformation> softwareAssets, List<SoftwareAssetInformation> otherAssets)
        {
            foreach (SoftwareAssetInformation other in otherAssets)
            {
                int index;
                if (Contains(softwareAssets, Name(other), out index))
                    MergeInfo(softwareAssets[index], other);
                else
                    softwareAssets.Add(other);
            }
        }

        /// <summary>
        /// Finds the program a usage record's executable belongs to: the one installed in a folder
        /// that holds the executable, else the one whose name holds the executable's name.
        /// </summary>
        public static bool MatchUsageInfo(List<SoftwareAssetInformation> softwareAssets, string executablePath, out int index)
        {
            index = softwareAssets.FindIndex(a =>
            {
                string location;
                return a.properties.TryGetValue("Install Location", out location) && !string.IsNullOrEmpty(location)
                    && executablePath.StartsWith(location.TrimEnd('\\') + "\\", StringComparison.OrdinalIgnoreCase);
            });
            if (index < 0)
            {
                string file = Path.GetFileNameWithoutExtension(executablePath.Replace('\\', Path.DirectorySeparatorChar));
                if (!string.IsNullOrEmpty(file))
                    index = softwareAssets.FindIndex(a => Name(a) != null && Name(a).IndexOf(file, StringComparison.OrdinalIgnoreCase) >= 0);
            }
            return index >= 0;
        }

        public static string GetLanguageString(uint languageId)
        {
            try
            {
                return CultureInfo.GetCultureInfo((int)languageId).EnglishName;
            }
            catch (ArgumentException)
            {
                return languageId.ToString(CultureInfo.InvariantCulture);
            }
        }

        public static int CompareSoftwareAssetInfoByName(SoftwareAssetInformation x, SoftwareAssetInformation y)
        {
            return string.Compare(Name(x), Name(y), StringComparison.OrdinalIgnoreCase);
        }
    }
}
