/*
 * Proxy for redirect location records keyed by string: add, update, delete and get each make one
 * call on the base proxy's Channel with the same argument and no local validation, so a null or
 * unknown key goes to the service as given.
 */
using LANRITOR.AutoUpdate.Configuration;

namespace LANRITOR.Business.Administration.Client.AutoUpdate
{
    public class RedirectServiceClient : WcfServiceProxy<IRedirectService>, IRedirectService
    {
        /// <summary>
        /// "Redirect.svc" names this endpoint to the base proxy.
        /// </summary>
        public override string ServiceName
        {
            get
            {
                return "Redirect.svc";
            }
        }

        public RedirectServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider, endPointConfigurationName)
        {
        }

        public void AddRedirectLocation(RedirectLocation location)
        {
            Channel.AddRedirectLocation(location);
        }

        public void DeleteRedirectLocation(string key)
        {
            Channel.DeleteRedirectLocation(key);
        }

        public RedirectLocation GetRedirectLocation(string key)
        {
            return Channel.GetRedirectLocation(key);
        }

        public void UpdateRedirectLocation(RedirectLocation location)
        {
            Channel.UpdateRedirectLocation(location);
        }
    }
}
