/*
 * Adds string helpers that tolerate null: cutting a string to a maximum length, and an ordinal,
 * case-insensitive containment test.
 */
using System;

namespace LANRITOR.Common
{
    public static class StringExtensions
    {
        public static string Truncate(this string s, int lengthToTruncateTo)
        {
            if (s == null) return null;
            if (s.Length <= lengthToTruncateTo) return s;
            // A negative length fails the check above and reaches Substring, which throws
            // ArgumentOutOfRangeException.
            return s.Substring(0, lengthToTruncateTo);
        }

        public static bool ContainsIgnoreCase(this string s, string value)
        {
            if (s == null) return false;
            if (value == null) return false;
            // An empty value is found at index 0, so it counts as contained.
            return s.IndexOf(value, StringComparison.OrdinalIgnoreCase) > -1;
        }
    }
}
