using System;
using System.Linq;
using System.ServiceModel;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using LANRITOR.Common;
using log4net;
using LANRITOR.Communication.Wcf;
using System.Net.Http;

namespace LANRITOR.Business.Administration.Client
{
    /// <summary>
    /// Base class for service proxies.
    /// </summary>
    /// <typeparam name="TProxy"></typeparam>
    public abstract class ServiceProxy<TProxy>
    {
        protected IServiceConfigurationProvider configProvider;

        public ServiceProxy(IServiceConfigurationProvider configProvider)
        {
            this.configProvider = configProvider;
        }
        
    }

    /// <summary>
    /// Proxy class that derived classes can use to call WCF services.
    /// </summary>
    /// <typeparam name="TProxy"></typeparam>
    public abstract class WcfServiceProxy<TProxy> : ServiceProxy<TProxy>
    {
        protected TProxy channel;
        protected ChannelFactory<TProxy> serviceFactory;
        protected bool channelCreated;

        /// <summary>
        /// Sets to true if a base url change (coming from SGW or SCM file share) was detected.
        /// </summary>
        private bool channelRenewed;

        //
        //Used to log a size of a WCF message being received or send.
        //Derived class can set their value to false.
        //
        public bool LogMessageSize { get; set; }

        public bool ChannelRenewed
        {
            get { return channelRenewed; }
        }

        protected TProxy Channel
        {
            get
            {
                if (!channelCreated)
                {
                    CreateChannel();
                }
                return channel;
            }
        }
        
        public abstract string ServiceName { get; }

        protected string endPointConfigurationName;
                
        public WcfServiceProxy(IServiceConfigurationProvider configProvider, string endPointConfigurationName, LANRITOR.Security.Authentication.IAuthenticationHeaderService authenticationHeaderService = null)
            : base(configProvider)
        {
            this.endPointConfigurationName = endPointConfigurationName;
            channelCreated = false;
            channelRenewed = false;
            _authenticationHeaderService = authenticationHeaderService;

            // register to handle url changes
            configProvider.OnUrlUpdated += new UrlUpdatedHandler(configProvider_OnUrlUpdated);
        }

        public WcfServiceProxy(IServiceConfigurationProvider configProvider, string endPointConfigurationName, bool logMessageSize, LANRITOR.Security.Authentication.IAuthenticationHeaderService authenticationHeaderService = null)
            : base(configProvider)
        {
            this.endPointConfigurationName = endPointConfigurationName;
            channelCreated = false;
            channelRenewed = false;
            _authenticationHeaderService = authenticationHeaderService;

            // register to handle url changes
            configProvider.OnUrlUpdated += new UrlUpdatedHandler(configProvider_OnUrlUpdated);

            LogMessageSize = logMessageSize;
        }

        private void configProvider_OnUrlUpdated(object sender, System.Uri remoteAddress)
        {
            // recreate connection
            if (serviceFactory != null)
                serviceFactory.Close(TimeSpan.FromSeconds(60));
            channel = default(TProxy);
            channelCreated = false;
            channelRenewed = true;
        }


        protected virtual void CreateChannel()
        {
            if (channel == null) // no point doing locking here because it can raise exceptions
            {
                lock (this) // this is protected and not global that is fine( wcfproxies are typically 1 per client)
                {
                    if (channel == null) //check again in case another thread created it while it was waiting for the lock
                    {
                        // Communication with LANRITOR services is always SSL so http will be unsecure unless we set the 
                        // config to use HttpTransportSecurity.TransportCredentialOnly 


                        var serviceUrl = BuildServiceUrl();
                        var useSsl = (string.Compare(new Uri(serviceUrl).Scheme, "https", true)) == 0;

                        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);

                        ProxyConfiguration proxyConfigurationSettings = new ProxyConfiguration();
                        proxyConfigurationSettings.LoadSettings();
                        WebRequest.DefaultWebProxy = proxyConfigurationSettings.BuildDefaultWebProxy();

                        serviceFactory = new ChannelFactory<TProxy>(endPointConfigurationName, new EndpointAddress(serviceUrl));

                        // -------- Binding setup
                        var binding = serviceFactory.Endpoint.Binding;
                        if (binding is MWNetHttpBinding)
                        {
                            (binding as MWNetHttpBinding).UseDefaultWebProxy = true;
                            (binding as MWNetHttpBinding).SecurityMode = useSsl
                                ? NetHttpSecurityMode.Transport
                                : NetHttpSecurityMode.None;
                        }
                        else if (binding is BasicHttpBinding)
                        {
                            (binding as BasicHttpBinding).UseDefaultWebProxy = true;
                            (binding as BasicHttpBinding).Security.Mode = useSsl
                                ? BasicHttpSecurityMode.Transport
                                : BasicHttpSecurityMode.None;
                        }
                        else
                        {
                            throw new NotSupportedException("The proxy and security configuration for this type of binding is not implemented.");
                        }

                        if (LogMessageSize)
                        {
                            //
                            // Without turning on MaxItemsInObjectGraph to Max, when the size >  65535, it 
                            // will raise exception. This behavior can only be turned off through Binding's ReaderQuotas parameter. 
                            //  
                            foreach (var operation in serviceFactory.Endpoint.Contract.Operations)
                            {
                                System.ServiceModel.Description.DataContractSerializerOperationBehavior dataContractBehavior =
                                  operation.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>();
                                if (dataContractBehavior != null)
                                {
                                    dataContractBehavior.MaxItemsInObjectGraph = Int32.MaxValue; 
                                }
                            }

                            serviceFactory.Endpoint.Behaviors.Add(new UseSizeMessageBehavior());
                        }

                        if (_authenticationHeaderService != null) {
                            serviceFactory.Endpoint.EndpointBehaviors.Add(new Authentication.AuthenticationHeaderBehavior(_authenticationHeaderService));
                        }

                        serviceFactory.Open();
                        channel = serviceFactory.CreateChannel();
                        channelCreated = true;
                    }
                }
            }
        }

        /// <summary>
        /// Validate the SSL certificate of the server. The certificate is accepted only
        /// when no SSL policy errors were reported.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns></returns>
        protected virtual bool ValidateServerCertificate(object sender, X509Certificate certificate, 
            X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        protected string BuildServiceUrl()
        {
            string url = configProvider.GetBaseServiceUrl() + ServiceName;
            if (configProvider.AppendClientIDToUrl)
            {
                Guid? clientID = configProvider.GetClientID();
                if (clientID != null)
                    url = url + "?SiteGuid=" + clientID.Value;
            }

            return url;
        }
        LANRITOR.Security.Authentication.IAuthenticationHeaderService _authenticationHeaderService;
    }
}
