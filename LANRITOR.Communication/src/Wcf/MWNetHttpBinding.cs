using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace LANRITOR.Communication.Wcf
{
    /// <summary>
    /// Binary-encoded messages over HTTP, or over HTTPS when SecurityMode is Transport. Buffers and
    /// message size are unbounded by default, as in the desktop's ticket binding, and the system
    /// proxy is used unless told otherwise.
    /// </summary>
    public class MWNetHttpBinding : Binding
    {
        private readonly BinaryMessageEncodingBindingElement encoding = new BinaryMessageEncodingBindingElement();
        private readonly HttpTransportBindingElement httpTransport = new HttpTransportBindingElement();
        private readonly HttpsTransportBindingElement httpsTransport = new HttpsTransportBindingElement();

        public MWNetHttpBinding()
        {
            SecurityMode = NetHttpSecurityMode.Transport;
            UseDefaultWebProxy = true;
            MaxBufferSize = int.MaxValue;
            MaxReceivedMessageSize = int.MaxValue;
            ReaderQuotas.MaxArrayLength = int.MaxValue;
        }

        public NetHttpSecurityMode SecurityMode { get; set; }

        public bool BypassProxyOnLocal
        {
            get { return httpTransport.BypassProxyOnLocal; }
            set { httpTransport.BypassProxyOnLocal = value; httpsTransport.BypassProxyOnLocal = value; }
        }

        public bool UseDefaultWebProxy
        {
            get { return httpTransport.UseDefaultWebProxy; }
            set { httpTransport.UseDefaultWebProxy = value; httpsTransport.UseDefaultWebProxy = value; }
        }

        public Uri ProxyAddress
        {
            get { return httpTransport.ProxyAddress; }
            set { httpTransport.ProxyAddress = value; httpsTransport.ProxyAddress = value; }
        }

        public HostNameComparisonMode HostNameComparisonMode
        {
            get { return httpTransport.HostNameComparisonMode; }
            set { httpTransport.HostNameComparisonMode = value; httpsTransport.HostNameComparisonMode = value; }
        }

        public int MaxBufferSize
        {
            get { return httpTransport.MaxBufferSize; }
            set { httpTransport.MaxBufferSize = value; httpsTransport.MaxBufferSize = value; }
        }

        public long MaxBufferPoolSize
        {
            get { return httpTransport.MaxBufferPoolSize; }
            set { httpTransport.MaxBufferPoolSize = value; httpsTransport.MaxBufferPoolSize = value; }
        }

        public long MaxReceivedMessageSize
        {
            get { return httpTransport.MaxReceivedMessageSize; }
            set { httpTransport.MaxReceivedMessageSize = value; httpsTransport.MaxReceivedMessageSize = value; }
        }

        public TransferMode TransferMode
        {
            get { return httpTransport.TransferMode; }
            set { httpTransport.TransferMode = value; httpsTransport.TransferMode = value; }
        }

        public XmlDictionaryReaderQuotas ReaderQuotas
        {
            get { return encoding.ReaderQuotas; }
        }

        public override string Scheme
        {
            get { return SecurityMode == NetHttpSecurityMode.Transport ? "https" : "http"; }
        }

        public override BindingElementCollection CreateBindingElements()
        {
            BindingElementCollection elements = new BindingElementCollection();
            elements.Add(encoding);
            if (SecurityMode == NetHttpSecurityMode.Transport)
                elements.Add(httpsTransport);
            else
                elements.Add(httpTransport);
            return elements.Clone();
        }
    }
}
