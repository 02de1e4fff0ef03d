using Midalin.MW.Business.DataProvider.UAV;
using Midalin.MW.Business.UnifiedAV.Enums;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider;
using Midalin.MW.OM.DataAccess;

namespace Midalin.MW.OM.MWExpertSystem.Business.VelrarenServices
{
    public static class Entry
    {
        public static void Main()
        {
            Manager.VelrarenManagerFacade.Instance.GetVelrarenManager().Start();
            Manager.VelrarenManagerFacade.Instance.GetVelrarenManager().EnsureSiteAccount();
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.VelrarenServices.Manager
{
    public class VelrarenManagerFacade
    {
        public static readonly VelrarenManagerFacade Instance = new VelrarenManagerFacade();

        public VelrarenManager GetVelrarenManager()
        {
            return VelrarenManager.Instance();
        }
    }

    /// <summary>
    /// The site's antivirus on the SYBERA console: one account per site (named by the OM's
    /// InstallationID) with one settings policy, both kept in the UAV config beside AvmUrl.
    /// </summary>
    public class VelrarenManager : ModuleManager<VelrarenManager>
    {
        public const string AccountIdKey = "SyberaAccountId";
        public const string SettingIdKey = "SyberaSettingId";

        private readonly UavConfigDataProvider config = new UavConfigDataProvider();

        public string AccountId { get { return config.GetUavConfigValue(AccountIdKey); } }

        public string SettingId { get { return config.GetUavConfigValue(SettingIdKey); } }

        public void EnsureSiteAccount()
        {
            if (string.IsNullOrEmpty(config.GetUavConfigValue("AvmUrl")))
            {
                logger.Info("No AV console (AvmUrl) configured");
                return;
            }
            try
            {
                var provider = new SyberaProvider(config);
                if (string.IsNullOrEmpty(AccountId))
                {
                    var account = provider.RegisterAccount(OMCommonDataProvider.GetValueFromMWConfig("InstallationID"), SyberaAccountOriginType.CloudCare);
                    config.SetUavConfigValue(AccountIdKey, account.sybera_account_id);
                }
                if (string.IsNullOrEmpty(SettingId))
                {
                    config.SetUavConfigValue(SettingIdKey, provider.CreateSettings(AccountId).id);
                }
                logger.Info("AV account " + AccountId + ", policy " + SettingId);
            }
            catch (System.Exception ex)
            {
                logger.Error("AV account setup failed", ex);
            }
        }
    }
}
