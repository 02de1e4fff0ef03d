/*
 * Defines a contract for reading and storing settings as string key-value pairs.
 */
namespace LANRITOR.Common.OMInstall
{
    public interface IMWSettingProvider
    {
        string GetValue(string strKey);
        void SaveValue(string strKey, string strValue);
    }
}
