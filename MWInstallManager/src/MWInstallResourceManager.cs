using System;
using System.Reflection;
using System.Resources;
using LANRITOR.Setup;

namespace MWInstallManager
{
    /// <summary>
    /// The install manager's texts, from the string table MWInstallResource.resx.
    /// </summary>
    public class MWInstallResourceManager
    {
        private static ResourceManager resources;

        public MWInstallResourceManager()
        {
        }

        public string GetString(string resourceStringName)
        {
            try
            {
                if (resources == null)
                {
                    resources = new ResourceManager("MWInstallManager.MWInstallResource", Assembly.GetExecutingAssembly());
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
