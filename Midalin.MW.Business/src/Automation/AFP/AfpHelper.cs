/*
 * Builds relative URLs for the automation file provider API; they resolve against the HTTP
 * client's base address. Example: type 2, id 15, hash "abc" gives
 * "api/AutomationFileProvider/2/15/abc".
 */
namespace Midalin.MW.Business.Automation.AFP
{
    public class AfpHelper
    {
        private const string FileUrlTemplate = "api/AutomationFileProvider/{0}/{1}/{2}";

        public static string GetFileUrl(int fileTypeID, int fileID, string fileHash)
        {
            return string.Format(FileUrlTemplate, fileTypeID, fileID, fileHash);
        }

        public static string GetDeleteVarUrl()
        {
            return "api/AutomationFileProvider";
        }
    }
}
