// Stand-in for WSE 3.0 security (Microsoft.Web.Services3.Security and .Security.Tokens), see
// WebServicesClientProtocol.cs: the WS-Security 1.0 header and the UsernameToken of the
// UsernameToken profile 1.0 (plain text or digest password, nonce and creation time).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Microsoft.Web.Services3.Security.Tokens;

namespace Microsoft.Web.Services3.Security
{
    public class Security
    {
        public const string WsseNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        public const string WsuNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";

        private readonly List<SecurityToken> tokens = new List<SecurityToken>();

        public List<SecurityToken> Tokens
        {
            get { return tokens; }
        }

        public XmlElement GetXml(XmlDocument document, string soapNamespace)
        {
            XmlElement security = document.CreateElement("wsse", "Security", WsseNamespace);
            security.SetAttribute("xmlns:wsu", WsuNamespace);
            XmlAttribute mustUnderstand = document.CreateAttribute(document.DocumentElement.Prefix, "mustUnderstand", soapNamespace);
            mustUnderstand.Value = "1";
            security.Attributes.Append(mustUnderstand);
            foreach (SecurityToken token in tokens)
            {
                security.AppendChild(token.GetXml(document));
            }
            return security;
        }
    }
}

namespace Microsoft.Web.Services3.Security.Tokens
{
    public enum PasswordOption
    {
        SendNone,
        SendHashed,
        SendPlainText
    }

    public abstract class SecurityToken
    {
        public abstract XmlElement GetXml(XmlDocument document);
    }

    public class UsernameToken : SecurityToken
    {
        public const string PasswordTextType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText";
        public const string PasswordDigestType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordDigest";

        public UsernameToken(string username, string password, PasswordOption passwordOption)
        {
            Username = username;
            Password = password;
            PasswordOption = passwordOption;
        }

        public UsernameToken(string username, string password) : this(username, password, PasswordOption.SendPlainText)
        {
        }

        public string Username { get; private set; }
        public string Password { get; private set; }
        public PasswordOption PasswordOption { get; private set; }

        /// <summary>The digest the profile defines: Base64(SHA-1(nonce + created + password)).</summary>
        public static string ComputePasswordDigest(byte[] nonce, string created, string password)
        {
            byte[] text = Encoding.UTF8.GetBytes(created + password);
            byte[] all = new byte[nonce.Length + text.Length];
            Buffer.BlockCopy(nonce, 0, all, 0, nonce.Length);
            Buffer.BlockCopy(text, 0, all, nonce.Length, text.Length);
            using (SHA1 sha = SHA1.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(all));
            }
        }

        public override XmlElement GetXml(XmlDocument document)
        {
            string wsse = Security.WsseNamespace, wsu = Security.WsuNamespace;
            byte[] nonce = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(nonce);
            }
            string created = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            XmlElement token = document.CreateElement("wsse", "UsernameToken", wsse);
            token.SetAttribute("Id", wsu, "SecurityToken-" + Guid.NewGuid());
            token.AppendChild(document.CreateElement("wsse", "Username", wsse)).InnerText = Username;
            if (PasswordOption != PasswordOption.SendNone)
            {
                XmlElement password = (XmlElement)token.AppendChild(document.CreateElement("wsse", "Password", wsse));
                bool hashed = PasswordOption == PasswordOption.SendHashed;
                password.SetAttribute("Type", hashed ? PasswordDigestType : PasswordTextType);
                password.InnerText = hashed ? ComputePasswordDigest(nonce, created, Password) : Password;
            }
            XmlElement nonceElement = (XmlElement)token.AppendChild(document.CreateElement("wsse", "Nonce", wsse));
            nonceElement.SetAttribute("EncodingType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary");
            nonceElement.InnerText = Convert.ToBase64String(nonce);
            token.AppendChild(document.CreateElement("wsu", "Created", wsu)).InnerText = created;
            return token;
        }
    }
}
