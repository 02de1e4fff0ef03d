using System;

namespace LANRITOR.Sdk.Credentials
{
    /// <summary>
    /// Abstract representation of user credentials.  Implemented in 
    /// <see cref="T:LANRITOR.Sdk.Credentials.OAuthUserCredentials"/>.
    /// </summary>
    /// <remarks>
    /// Added to SDK in version 23.2.1.1.
    /// </remarks>
    public abstract class UserCredentials
    {
        private DateTime _utcExpiry;

        internal abstract void SubclassLock();

        /// <summary>
        /// UTC time when access token expires.
        /// </summary>
        public DateTime UtcExpiry
        {
            get { return _utcExpiry; }
        }

        protected UserCredentials(DateTime utcExpiry)
        {
            _utcExpiry = utcExpiry;
        }
    }
}
