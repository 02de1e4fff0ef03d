using System;

namespace LANRITOR.Common.Automation.AFP
{
    /// <summary>
    /// Combination of an access token along with its expiry time in UTC.
    /// </summary>
    [Serializable]
    public class AfpAccessToken
    {
        public string   Token         { get; private set; }
        public DateTime ExpiryUtcTime { get; private set; }
        public string   Scope         { get; private set; }

        public AfpAccessToken(string token, DateTime expiryUtcTime, string scope)
        {
            this.Token = token;
            this.ExpiryUtcTime = expiryUtcTime;
            this.Scope = scope;
        }

        // Needed for deserialize XML into this object
        public AfpAccessToken()
        {
        }
    }
}
