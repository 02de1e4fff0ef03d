/*
 * Base classes for WCF client proxies that build their channel lazily. The first read of Channel
 * builds the URL from the provider's base URL plus the subclass's ServiceName. It then sets
 * process-wide certificate validation and default web proxy, sets binding security from the URL
 * scheme, opens a ChannelFactory and caches the channel. When the provider raises OnUrlUpdated,
 * the factory is closed and the channel dropped, so the next Channel read rebuilds against the new
 * URL.
 */
#region Using directives

using System;
using System.ServiceModel;
using System.Security;
using System.ServiceModel.Description;
using System.Net;

#endregion

namespace LANRITOR.Business.Administration.Client
{
    public abstract class ServiceProxy<TProxy>
    {
        protected IServiceConfigurationProvider configProvider;

        public ServiceProxy(IServiceConfigurationProvider configProvider)
        {
            this.configProvider = configProvider;
        }
    }

    public abstract class WcfServiceProxy<TProxy> : ServiceProxy<TProxy> 
    {
        protected TProxy channel;
        protected ChannelFactory<TProxy> serviceFactory;
        protected bool channelCreated;
        /// <summary>
        /// Set true on the first URL change and never reset. It therefore reports that the channel
        /// was ever invalidated, not that it has since been rebuilt.
        /// </summary>
        private bool channelRenewed;

        protected string endPointConfigurationName;

        public bool ChannelRenewed
        {
            get { return this.channelRenewed; }
        }

        /// <summary>
        /// Indicates whether to log the message size or not. This is used to help
        /// diagnose some performance problems with transfering large messages
        /// </summary>
        public bool LogMessageSize { get; set; }

        /// <summary>
        /// Every subclass call goes through this getter, so a URL change takes effect on the next
        /// call.
        /// </summary>
        protected TProxy Channel
        {
            get
            {
                if (!this.channelCreated)
                    this.CreateChannel();
                return channel;
            }
        }

        public abstract string ServiceName { get; }

        #region Constructor

        public WcfServiceProxy(IServiceConfigurationProvider configProvider, string endPointConfigurationName)
            : base(configProvider)
        {
            this.endPointConfigurationName = endPointConfigurationName;
            this.channelCreated = false;
            this.channelRenewed = false;

            configProvider.OnUrlUpdated += new UrlUpdatedHandler(configProvider_OnUrlUpdated);
        }

        public WcfServiceProxy(IServiceConfigurationProvider configProvider, string endPointConfigurationName, bool logMessageSize)
            : base(configProvider)
        {
            this.endPointConfigurationName = endPointConfigurationName;
            this.channelCreated = false;
            this.channelRenewed = false;

            configProvider.OnUrlUpdated += new UrlUpdatedHandler(configProvider_OnUrlUpdated);

            this.LogMessageSize = logMessageSize;
        }

        private void configProvider_OnUrlUpdated(object sender, Uri remoteAddress)
        {
            // Closes the old factory, allowing up to 60 seconds. The field keeps the closed
            // instance until CreateChannel replaces it.
            if (this.serviceFactory != null)
                this.serviceFactory.Close(TimeSpan.FromSeconds(60));

            // Clearing channel is needed as well as clearing channelCreated, because CreateChannel
            // only builds when channel is null.
            this.channel = default(TProxy);
            this.channelCreated = false;
            this.channelRenewed = true;// it's going to be renewed when next invoked.
        }

        #endregion // Constructor

        #region CreateChannel

        protected virtual void CreateChannel()
        {
            // The outer null test skips the lock once a channel exists. The inner test stops a
            // thread that waited on the lock from building a second factory.
            if (channel == null)
            {
                lock (this)
                {
                    if (channel == null)
                    {
                        string serviceUrl = BuildServiceUrl();
                        // The scheme test ignores case, so https and HTTPS both select transport
                        // security; any other scheme selects none.
                        bool useHttpsBinding = string.Compare(new Uri(serviceUrl).Scheme, "https", true) == 0;

						// Replaces the process-wide certificate callback, affecting all
						// ServicePointManager HTTPS connections. The last proxy to build a channel
						// sets it.
						System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => ValidateServerCertificate(sender, certificate, chain, sslPolicyErrors);

						LANRITOR.Common.ProxyConfiguration proxyConfiguration = new LANRITOR.Common.ProxyConfiguration();
                        proxyConfiguration.LoadSettings();

                        // Also process-wide. The bindings below read this value through
                        // UseDefaultWebProxy.
                        WebRequest.DefaultWebProxy = proxyConfiguration.BuildDefaultWebProxy();

                        serviceFactory = new ChannelFactory<TProxy>(endPointConfigurationName, new EndpointAddress(serviceUrl));

                        // Only these two binding types are handled. Any other throws before Open,
                        // no channel is cached, and each later Channel read retries and throws
                        // again.
                        if (serviceFactory.Endpoint.Binding is LANRITOR.Communication.Wcf.MWNetHttpBinding)
                        {
                            (serviceFactory.Endpoint.Binding as LANRITOR.Communication.Wcf.MWNetHttpBinding).UseDefaultWebProxy = true;
                            (serviceFactory.Endpoint.Binding as LANRITOR.Communication.Wcf.MWNetHttpBinding).SecurityMode = useHttpsBinding ? LANRITOR.Communication.Wcf.NetHttpSecurityMode.Transport : LANRITOR.Communication.Wcf.NetHttpSecurityMode.None;
                        }
                        else if (serviceFactory.Endpoint.Binding is BasicHttpBinding)
                        {
                            (serviceFactory.Endpoint.Binding as BasicHttpBinding).UseDefaultWebProxy = true;
                            (serviceFactory.Endpoint.Binding as BasicHttpBinding).Security.Mode = useHttpsBinding ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None;
                        }
                        else
                        {
                            throw new NotSupportedException("The proxy and security configuration for this type of binding is not implemented.");
                        }

                        // If we are logging the size of outgoing messages, then update the object graph size to accomodate
                        // possible long response messages for the service we are logging
                        if (LogMessageSize)
                        {
                            // Raise the MaxItemsInObjectGraph property to the max value
                            foreach (OperationDescription op in serviceFactory.Endpoint.Contract.Operations)
                            {
                                DataContractSerializerOperationBehavior dataContractBehavior =
                                    op.Behaviors.Find<DataContractSerializerOperationBehavior>()
                                        as DataContractSerializerOperationBehavior;
                                if (dataContractBehavior != null)
                                {
                                    dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                                }
                            }

														// Install a sizing message inspector to log the inbound and outbound message body size
														serviceFactory.Endpoint.Behaviors.Add(new UseSizeMessageBehavior());
                        }

                        // Opening freezes the description, so the binding and behavior changes
                        // above must come before this call.
                        serviceFactory.Open();

                        channel = serviceFactory.CreateChannel();
                        this.channelCreated = true;
                    }
                }
            }
        }

        #endregion

        #region ValidateServerCertificate

        protected virtual bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a certificate only when there are no SSL policy errors at all. Subclasses
            // can override this check.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        #endregion

        #region BuildServiceUrl

        protected string BuildServiceUrl()
        {
            // ServiceName is appended directly, so the base URL must end with a slash. For
            // example, a base ending in /Services/ gives .../Services/Installer.svc.
            string serviceURL = configProvider.GetBaseServiceUrl() + ServiceName;

            if (configProvider.AppendClientIDToUrl)
            {
                Guid? clientId = configProvider.GetClientID();
                // The query parameter is added only when the provider asks for it and returns a
                // client ID. It becomes ?SiteGuid= followed by the Guid in its default
                // 36-character form.
                if (clientId.HasValue)
                    serviceURL += "?SiteGuid=" + clientId.Value.ToString();
            }

            return serviceURL;
        }

        #endregion
    }
}
