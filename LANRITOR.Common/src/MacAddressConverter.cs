/*
 * Checks MAC address strings and repairs ones whose octets lost their leading zeros. Checks range
 * from a length bound and a fixed all-zeros comparison to a pattern match for six colon-separated
 * hex pairs, applied to each item of a comma-separated list. GetGoodMACFromMacList computes the
 * zero-stripped form of each known good MAC and substitutes the good MAC wherever that form
 * appears in the bad string.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace LANRITOR.Common
{
    public class MacAddressConverter
    {
        public static bool IsValidMac(string mac)
        {
            // Only non-emptiness and length are checked, not format. For example,
            // "AA:BB:CC:DD:EE:FF:00:11" has 23 characters and passes, while one more character
            // fails.
            return !string.IsNullOrEmpty(mac) && !(mac.Length > 23);
        }

        public static bool MacIsAllZeros(string mac)
        {
            return string.Equals(mac, "00:00:00:00:00:00") || string.Equals(mac, "00:00:00:00:00:00:00:00");
        }

        public static bool IsAGoodMac(string strSingleMac)
        {
            // The pattern is unanchored, so any string that merely contains six colon-separated
            // hex pairs also matches.
            string pattern = "([0-9a-fA-F][0-9a-fA-F]:){5}([0-9a-fA-F][0-9a-fA-F])";
            return Regex.IsMatch(strSingleMac, pattern);
        }

        public static bool CheckMac(string strMac)
        {
            bool isGood = true;
            // Only a comma after the first character selects the list path. For example,
            // ",AA:BB:CC:DD:EE:FF" goes to the single-address check.
            if (strMac.IndexOf(',') > 0)
            {
                string[] macs = strMac.Split(',');
                foreach (string mac in macs)
                {
                    if (!IsAGoodMac(mac))
                    {
                        isGood = false;
                        break;
                    }
                }
            }
            else
            {
                isGood = IsAGoodMac(strMac);
            }
            return isGood;
        }

        public static string GetGoodMACFromMacList(List<string> macList, string strBadMac)
        {
            Trace.WriteLine("");
            // An empty macList, or no match in the single-address case, yields an empty string.
            string result = "";
            foreach (string goodMac in macList)
            {
                Trace.WriteLine(goodMac.ToString());
                if (strBadMac.IndexOf(',') > 0)
                {
                    if (result.Length == 0)
                    {
                        result = strBadMac;
                    }
                    string[] badMacs = strBadMac.Split(',');
                    foreach (string badMac in badMacs)
                    {
                        // Only items that fail the pattern and equal this good MAC's stripped form
                        // are replaced, so already-valid items stay as they are.
                        if (!IsAGoodMac(badMac) && GetBadMacAddressFromGoodMac(goodMac) == badMac)
                        {
                            string[] entries = result.Split(',');
                            for (int i = 0; i < entries.Length; i++)
                            {
                                if (entries[i] == badMac)
                                {
                                    entries[i] = goodMac;
                                }
                            }
                            result = string.Join(",", entries);
                        }
                    }
                }
                else if (GetBadMacAddressFromGoodMac(goodMac) == strBadMac)
                {
                    // For a single address, the first good MAC whose stripped form matches wins
                    // and the search stops.
                    result = goodMac;
                    break;
                }
            }

            // Drops list items shorter than six characters and rejoins the rest. For example,
            // "AA:BB:CC:DD:EE:FF,,12" becomes "AA:BB:CC:DD:EE:FF".
            if (result.Length > 0 && result.IndexOf(',') > 0)
            {
                string[] macs = result.Split(',');
                result = "";
                foreach (string mac in macs)
                {
                    if (mac.Length >= 6)
                    {
                        result += mac;
                        result += ",";
                    }
                }
                result = result.TrimEnd(',');
            }
            return result;
        }

        private static string GetBadMacAddressFromGoodMac(string strGoodMac)
        {
            string result = "";
            // Removes colons and leading zeros per octet, keeping a single "0" for "00". For
            // example, "0A:00:1B:2C:3D:4E" becomes "A01B2C3D4E".
            string[] parts = strGoodMac.Split(':');
            foreach (string part in parts)
            {
                if (part == "00")
                {
                    result += "0";
                }
                else
                {
                    result += part.TrimStart('0');
                }
            }
            return result;
        }
    }
}
