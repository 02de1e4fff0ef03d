using System;
using System.Text;
using System.Resources;
using System.Reflection;
using LANRITOR.Setup;

namespace Midalin.MW.OMInstall.Business
{
    public class OMInstallBusinessResourceManager
    {
        private static ResourceManager resources;

        public OMInstallBusinessResourceManager()
        {
        }

        public static string GetString(string resourceStringName)
        {

            try
            {
                if (resources == null)
                {
                    resources = new ResourceManager("Midalin.MW.OMInstall.Business.OMInstallBusinessResource", Assembly.GetExecutingAssembly());
                }

                return resources.GetString(resourceStringName);
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("GetString() exception for " + resourceStringName + Environment.NewLine + ex.ToString());
                return string.Empty;
            }

        }
    }
}
