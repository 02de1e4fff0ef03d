using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;

namespace LANRITOR.Communication.Wcf
{
    /// <summary>
    /// The &lt;binding&gt; entry of MWNetHttpBinding in a configuration file, under the attribute
    /// names of NetHttpConfigurationStrings. The properties are declared through Properties, so
    /// that every configuration reader finds them.
    /// </summary>
    public class NetHttpBindingElement : StandardBindingElement
    {
        public NetHttpBindingElement(string name) : base(name)
        {
        }

        public NetHttpBindingElement()
        {
        }

        protected override Type BindingElementType
        {
            get { return typeof(MWNetHttpBinding); }
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get
            {
                ConfigurationPropertyCollection properties = base.Properties;
                if (!properties.Contains(NetHttpConfigurationStrings.SecurityMode))
                {
                    properties.Add(new ConfigurationProperty(NetHttpConfigurationStrings.BypassProxyOnLocal, typeof(bool), false));
                    properties.Add(new ConfigurationProperty(NetHttpConfigurationStrings.UseDefaultWebProxy, typeof(bool), true));
                    properties.Add(new ConfigurationProperty(NetHttpConfigurationStrings.ProxyAddress, typeof(Uri), null));
                    properties.Add(new ConfigurationProperty(NetHttpConfigurationStrings.HostNameComparisonMode, typeof(HostNameComparisonMode), HostNameComparisonMode.StrongWildcard));
                    properties.Add(new ConfigurationProperty(NetHttpConfigurationStrings.MaxBufferSize, typeof(int), int.MaxValue));
                    properties.Add(new ConfigurationProperty(NetHttpConfigurationStrings.MaxBufferPoolSize, typeof(long), 524288L));
                    properties.Add(new ConfigurationProperty(NetHttpConfigurationStrings.MaxReceivedMessageSize, typeof(long), (long)int.MaxValue));
                    properties.Add(new ConfigurationProperty(NetHttpConfigurationStrings.MaxArrayLength, typeof(int), int.MaxValue));
                    properties.Add(new ConfigurationProperty(NetHttpConfigurationStrings.SecurityMode, typeof(NetHttpSecurityMode), NetHttpSecurityMode.Transport));
                    properties.Add(new ConfigurationProperty(NetHttpConfigurationStrings.TransferMode, typeof(TransferMode), TransferMode.Buffered));
                }
                return properties;
            }
        }

        protected override void OnApplyConfiguration(Binding binding)
        {
            MWNetHttpBinding netHttpBinding = (MWNetHttpBinding)binding;
            netHttpBinding.BypassProxyOnLocal = (bool)base[NetHttpConfigurationStrings.BypassProxyOnLocal];
            netHttpBinding.UseDefaultWebProxy = (bool)base[NetHttpConfigurationStrings.UseDefaultWebProxy];
            if (base[NetHttpConfigurationStrings.ProxyAddress] != null)
                netHttpBinding.ProxyAddress = (Uri)base[NetHttpConfigurationStrings.ProxyAddress];
            netHttpBinding.HostNameComparisonMode = (HostNameComparisonMode)base[NetHttpConfigurationStrings.HostNameComparisonMode];
            netHttpBinding.MaxBufferSize = (int)base[NetHttpConfigurationStrings.MaxBufferSize];
            netHttpBinding.MaxBufferPoolSize = (long)base[NetHttpConfigurationStrings.MaxBufferPoolSize];
            netHttpBinding.MaxReceivedMessageSize = (long)base[NetHttpConfigurationStrings.MaxReceivedMessageSize];
            netHttpBinding.ReaderQuotas.MaxArrayLength = (int)base[NetHttpConfigurationStrings.MaxArrayLength];
            netHttpBinding.SecurityMode = (NetHttpSecurityMode)base[NetHttpConfigurationStrings.SecurityMode];
            netHttpBinding.TransferMode = (TransferMode)base[NetHttpConfigurationStrings.TransferMode];
        }
    }
}
