/*
 * Proxy that sends parameterless notifications to the app server communication service through the
 * base proxy's Channel; each call carries no data, returns nothing and lets any fault propagate.
 */
using LANRITOR.Business.Administration.Common.Communication;

namespace LANRITOR.Business.Administration.Client.Communication
{
    /// <summary>
    /// The same contract is both the channel type and this class's own interface, so the proxy can
    /// stand in wherever that contract is expected.
    /// </summary>
    public class AppServerCommunicationServiceClient : WcfServiceProxy<IAppServerCommunicationV6hf>, IAppServerCommunicationV6hf
    {
        public override string ServiceName
        {
            get
            {
                return "AppServerCommunication.svc";
            }
        }

        public AppServerCommunicationServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider, endPointConfigurationName)
        {

        }

        public void NotifyWebInstanceCCPackagesChanged()
        {
            Channel.NotifyWebInstanceCCPackagesChanged();
        }

        public void NotifyWebInstanceMacDMPackageChanged()
        {
            Channel.NotifyWebInstanceMacDMPackageChanged();
        }


        public void NotifyDiagnosticCollectorPackageChanged()
        {
            Channel.NotifyDiagnosticCollectorPackageChanged();
        }
        
    }
}
