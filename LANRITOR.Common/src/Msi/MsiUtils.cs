/*
 * P/Invoke binding to msi.dll's MsiQueryFeatureState; CharSet.Unicode selects the wide-string
 * entry point.
 */
using System.Runtime.InteropServices;
using LANRITOR.Common.Msi.Enums;

namespace LANRITOR.Common.Msi
{
    public static class MsiUtils
    {
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        public static extern INSTALLSTATE MsiQueryFeatureState(string productCode, string featureName);
    }
}
