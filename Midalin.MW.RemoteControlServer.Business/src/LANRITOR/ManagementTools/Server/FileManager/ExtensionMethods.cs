/*
 * Adds a HasFlag extension for file attribute values that reports whether every bit of the given
 * flag is set.
 */
namespace LANRITOR.ManagementTools.Server.FileManager
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// https://stackoverflow.com/questions/4459853/determine-if-enum-value-has-flag-set
        /// </summary>
        public static bool HasFlag(this System.IO.FileAttributes attributes, System.IO.FileAttributes flag)
        {
            if (attributes.GetType() != flag.GetType())
            {
                return false;
            }

            // All bits must match, so ReadOnly|Hidden tested against Hidden gives true.
            return (attributes & flag) == flag;
        }
    }
}
