/*
 * Implements the settings provider interface by forwarding each read and write of a key to
 * OMCommonDataProvider's MW config methods, with no caching here.
 */
namespace LANRITOR.Common.OM
{
    public class MWSettingDBProvider : OMInstall.IMWSettingProvider
    {
        public string GetValue(string strKey)
        {
            return Midalin.MW.OM.DataAccess.OMCommonDataProvider.GetValueFromMWConfig(strKey);
        }

        public void SaveValue(string strKey, string strValue)
        {
            Midalin.MW.OM.DataAccess.OMCommonDataProvider.SetValueInMWConfig(strKey, strValue);
        }
    }
}
