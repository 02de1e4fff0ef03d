namespace LANRITOR.Common.Extensions
{
    /// <summary>
    /// Defines extensions on string values.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Removes trailing slashes from a URI
        /// </summary>
        /// <param name="uri">the string representation of the URI</param>
        /// <returns>the formatted URI string</returns>
        public static string FormatUri(this string uri)
        {
            return uri.Trim().Trim(new char[] { '/' });
        }
    }
}
