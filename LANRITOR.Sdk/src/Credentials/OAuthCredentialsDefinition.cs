using System;

namespace LANRITOR.Sdk.Credentials
{
    /// <summary>
    /// Defines the service to which OAuth authorization will be requested.
    /// </summary>
    /// <remarks>
    /// Added to SDK in version 23.2.1.1.
    /// </remarks>
    public class OAuthCredentialsDefinition : CredentialsDefinition
    {
        private Uri _url;
        private string _clientId;
        private string _clientSecret;

        /// <summary>
        /// Authorization url.
        /// </summary>
        public Uri Url { get { return _url; } }

        /// <summary>
        /// OAuth 2.0 Client Id.
        /// </summary>
        public string ClientId { get { return _clientId; } }

        /// <summary>
        /// OAuth 2.0 Client Secret.
        /// </summary>
        public string ClientSecret { get { return _clientSecret; } }

        internal override void SubclassLock()
        {
        }

        /// <summary>
        /// Initializes instance of OAuthCredentialsDefinition.
        /// </summary>
        /// <param name="url">Authorization Url.</param>
        /// <param name="clientId">OAuth 2.0 Client Id.</param>
        /// <param name="clientSecret">OAuth 2.0 Client Secret.</param>
        public OAuthCredentialsDefinition(Uri url, string clientId, string clientSecret)
        {
            _url = url;
            _clientId = clientId;
            _clientSecret = clientSecret;
        }
    }
}
