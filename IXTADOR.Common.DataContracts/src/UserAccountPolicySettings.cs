/*
 * Holds account policy settings: session expiry, lockout after failed logins, password reuse
 * limits, complexity and minimum length, password expiry with notification, expiry on admin reset,
 * and a single sign-on preference.
 */
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
    [DataContract]
    public class UserAccountPolicySettings
    {
        [DataMember]
        public int UserAccountPolicySettingId { get; set; }
        [DataMember]
        public int SessionExpires { get; set; }
        /// <summary>
        /// The lockout flag goes with FailedLoginAttempts and FailedLoginPeriod, which are plain
        /// ints with no range checks here.
        /// </summary>
        [DataMember]
        public bool LockAccountOnFailedLogin { get; set; }
        [DataMember]
        public int FailedLoginAttempts { get; set; }
        [DataMember]
        public int FailedLoginPeriod { get; set; }
        /// <summary>
        /// Each switch has numeric companions: Passwords for reuse, and PasswordExpiry and
        /// PasswordExpiryNotification for expiry. None of these values is validated in this class.
        /// </summary>
        [DataMember]
        public bool LimitPasswordReuse { get; set; }
        [DataMember]
        public int Passwords { get; set; }
        [DataMember]
        public bool Alphanumeric { get; set; }
        [DataMember]
        public bool SpecialCharacters { get; set; }
        [DataMember]
        public int MinimumLength { get; set; }
        [DataMember]
        public bool PasswordExpires { get; set; }
        [DataMember]
        public int PasswordExpiry { get; set; }
        [DataMember]
        public int PasswordExpiryNotification { get; set; }
        [DataMember]
        public bool ExpirePasswordOnAdminReset { get; set; }
        [DataMember]
        public bool ForceSSOLoginIfAble { get; set; }
    }
}
