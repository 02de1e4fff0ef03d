using System.Reflection;
using System.Resources;

namespace MWInstallManager.OMInstallUI.Assets
{
    /// <summary>
    /// The setup window's string tables.
    /// </summary>
    public class ResourceWrapper
    {
        private static ResourceManager finishedControlResourceManager;

        public static ResourceManager FinishedControlResourceManager
        {
            get
            {
                if (finishedControlResourceManager == null)
                {
                    finishedControlResourceManager = new ResourceManager("MWInstallManager.OMInstallUI.Assets.FinishedControlResource", Assembly.GetExecutingAssembly());
                }

                return finishedControlResourceManager;
            }
        }
    }
}
