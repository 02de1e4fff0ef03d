/*
 * Proxy for the marketing service: GetMessages passes the environment data straight to the base
 * proxy's Channel and returns the list as received, so a null or empty result is whatever the
 * service sends.
 */
using System.Collections.Generic;

using LANRITOR.AutoUpdate;
using LANRITOR.AutoUpdate.Marketing;

namespace LANRITOR.Business.Administration.Client.AutoUpdate
{
    public class MarketingServiceClient : WcfServiceProxy<IMarketingService>, IMarketingService
    {
        public override string ServiceName
        {
            get
            {
                return "Marketing.svc";
            }
        }

        public MarketingServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider, endPointConfigurationName)
        {
        }

        public List<MarketingMessage> GetMessages(SCEnvironment varInfo)
        {
            return Channel.GetMessages(varInfo);
        }
    }
}
