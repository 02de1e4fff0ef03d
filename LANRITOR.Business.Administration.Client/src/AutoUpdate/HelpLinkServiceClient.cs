/*
 * Client-side proxy for the help link service: every method hands its arguments to the base
 * proxy's Channel and returns the reply unchanged, with no caching, checks or error handling, so
 * any fault from the call reaches the caller.
 */
using LANRITOR.AutoUpdate.Configuration;

namespace LANRITOR.Business.Administration.Client.AutoUpdate
{
    public class HelpLinkServiceClient : WcfServiceProxy<IHelpLinkService>, IHelpLinkService
    {
        /// <summary>
        /// Endpoint file name given to the base proxy; it has the "&lt;service&gt;.svc" form that
        /// the configuration provider's base URL is documented to take.
        /// </summary>
        public override string ServiceName
        {
            get
            {
                return "HelpLink.svc";
            }
        }

        public HelpLinkServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider, endPointConfigurationName)
        {
        }



        public string GetSCOnlineHelp(HelpLinkPreference preference)
        {
            return Channel.GetSCOnlineHelp(preference);
        }

        public string GetVarAdminOnlineHelp(HelpLinkPreference preference)
        {
            return Channel.GetVarAdminOnlineHelp(preference);
        }

        public string GetWhatsNewURL(HelpLinkPreference preference)
        {
            return Channel.GetWhatsNewURL(preference);
        }

        public System.Version GetWhatsNewVersion(HelpLinkPreference preference)
        {
            return Channel.GetWhatsNewVersion(preference);
        }

        public EulaInfo GetEulaURL(HelpLinkPreference preference)
        {
            return Channel.GetEulaURL(preference);
        }

        public int GetEulaVersion(System.Version scVersion)
        {
            return Channel.GetEulaVersion(scVersion);
        }
    }
}
