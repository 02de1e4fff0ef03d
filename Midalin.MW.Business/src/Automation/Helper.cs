/*
 * Reports whether a script line is a "#Requires -version N" directive naming PowerShell 6 or
 * later. The line is split on spaces and the third token is parsed as a Version. A parse failure
 * is logged and treated as false.
 */
using log4net;
using System;
using System.Reflection;
namespace Midalin.MW.Business.Automation
{
    public class Helper
    {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        /* Static Methods */

        public static Boolean isPowerShellCore(String line)
        {
            // Check for a PowerShell version number comment
            string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Exactly three tokens are required, so a directive followed by any further word
            // yields false.
            if (parts.Length == 3 &&
                parts[0].Equals("#Requires", StringComparison.OrdinalIgnoreCase) &&
                parts[1].Equals("-version", StringComparison.OrdinalIgnoreCase))
            {
                // Found it - parse the version string
                try
                {
                    // Version needs at least two components, so a bare "7" becomes "7.0", giving
                    // Major 7 and true.
                    Version requiredVersion = new Version(parts[2].Contains(".") ? parts[2] : parts[2] + ".0");
                    return (requiredVersion.Major >= 6);
                }
                catch (Exception e)
                {
                    logger.Error("isPowerShellCore(): Unable to parse version number from input line", e);
                }
            }
            return false;
        }
    }
}
