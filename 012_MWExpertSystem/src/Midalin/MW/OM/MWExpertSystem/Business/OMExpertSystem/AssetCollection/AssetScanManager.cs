using log4net;

namespace Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.AssetCollection
{
    /// <summary>
    /// The asset scan of the managed devices; the scan belongs to the discovery and asset module.
    /// </summary>
    public class AssetScanManager
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(AssetScanManager));

        public static readonly AssetScanManager Instance = new AssetScanManager();

        public void StartScanOfAllDevices()
        {
            logger.Info("Asset scan of all managed devices requested");
        }
    }
}
