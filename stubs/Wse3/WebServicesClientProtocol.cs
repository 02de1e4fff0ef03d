// Stand-in for Web Services Enhancements 3.0 (Microsoft.Web.Services3), which no registry serves:
// the client protocol base of the WSE web-service proxies, with only what the project calls
// (SetPolicy, SetClientCredential). The calls go through the framework's SOAP client
// (SoapHttpClientProtocol); each request envelope gets a WS-Security header (wsse:Security) with
// the tokens that the policy's assertions send, before it leaves for the server.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security.Tokens;

namespace Microsoft.Web.Services3
{
    public class WebServicesClientProtocol : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        private Policy policy;
        private SecurityToken clientToken;

        public void SetPolicy(Policy policy)
        {
            this.policy = policy;
        }

        public void SetClientCredential<TSecurityToken>(TSecurityToken clientToken) where TSecurityToken : SecurityToken
        {
            this.clientToken = clientToken;
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            return new SoapWebRequest(base.GetWebRequest(uri), this);
        }

        internal byte[] SecureEnvelope(byte[] envelope)
        {
            Security.Security security = new Security.Security();
            if (policy != null)
            {
                foreach (PolicyAssertion assertion in policy.Assertions)
                {
                    assertion.SecureClientRequest(security, clientToken);
                }
            }
            if (security.Tokens.Count == 0)
            {
                return envelope;
            }
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(new MemoryStream(envelope));
            XmlElement root = doc.DocumentElement;
            XmlElement header = null;
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node is XmlElement && node.LocalName == "Header" && node.NamespaceURI == root.NamespaceURI)
                {
                    header = (XmlElement)node;
                }
            }
            if (header == null)
            {
                header = doc.CreateElement(root.Prefix, "Header", root.NamespaceURI);
                root.PrependChild(header);
            }
            header.AppendChild(security.GetXml(doc, root.NamespaceURI));
            MemoryStream output = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(output, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                doc.Save(writer);
            }
            return output.ToArray();
        }
    }

    /// <summary>
    /// The request the SOAP client writes to: the envelope is kept until the response is asked for,
    /// then secured and sent through the framework's own request.
    /// </summary>
    internal class SoapWebRequest : WebRequest
    {
        private readonly WebRequest request;
        private readonly WebServicesClientProtocol protocol;
        private readonly MemoryStream envelope = new MemoryStream();

        public SoapWebRequest(WebRequest request, WebServicesClientProtocol protocol)
        {
            this.request = request;
            this.protocol = protocol;
        }

        public override string Method { get { return request.Method; } set { request.Method = value; } }
        public override string ContentType { get { return request.ContentType; } set { request.ContentType = value; } }
        public override long ContentLength { get { return envelope.Length; } set { } }
        public override WebHeaderCollection Headers { get { return request.Headers; } set { request.Headers = value; } }
        public override Uri RequestUri { get { return request.RequestUri; } }
        public override int Timeout { get { return request.Timeout; } set { request.Timeout = value; } }
        public override ICredentials Credentials { get { return request.Credentials; } set { request.Credentials = value; } }
        public override bool PreAuthenticate { get { return request.PreAuthenticate; } set { request.PreAuthenticate = value; } }
        public override IWebProxy Proxy { get { return request.Proxy; } set { request.Proxy = value; } }
        public override string ConnectionGroupName { get { return request.ConnectionGroupName; } set { request.ConnectionGroupName = value; } }

        public override Stream GetRequestStream()
        {
            return envelope;
        }

        public override WebResponse GetResponse()
        {
            byte[] data = protocol.SecureEnvelope(envelope.ToArray());
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            return request.GetResponse();
        }

        public override void Abort()
        {
            request.Abort();
        }
    }
}
