using System;

namespace LANRITOR.Sdk.Credentials
{
    /// <summary>
    /// Representation of the results of a successful OAuth grant request.
    /// </summary>
    /// <remarks>
    /// Added to SDK in version 23.2.1.1.
    /// </remarks>
    public class OAuthUserCredentials : UserCredentials
    {
        private readonly string _accessToken;
        private readonly string _refreshToken;
        private readonly string _redirectUrl;

        /// <summary>
        /// OAuth access token.
        /// </summary>
        public string AccessToken { get { return _accessToken; } }

        /// <summary>
        /// OAuth refresh token.
        /// </summary>
        public string RefreshToken { get { return _refreshToken; } }

        /// <summary>
        /// Redirect url provided in request.
        /// </summary>
        public string RedirectUrl { get { return _redirectUrl; } }

        internal override void SubclassLock()
        {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="OAuthUserCredentials"/> class.
        /// </summary>
        /// <param name="accessToken">Access Token value.</param>
        /// <param name="refreshToken">Refresh Token value.</param>
        /// <param name="utcExpiry">UTC time when access token expires.</param>
        public OAuthUserCredentials(string accessToken, string refreshToken, DateTime utcExpiry)
            : this(accessToken, refreshToken, utcExpiry, null)
        {
        }

        internal OAuthUserCredentials(string accessToken, string refreshToken, DateTime utcExpiry, string redirectUrl)
            : base(utcExpiry)
        {
            _accessToken = accessToken;
            _refreshToken = refreshToken;
            _redirectUrl = redirectUrl;
        }
    }
}
