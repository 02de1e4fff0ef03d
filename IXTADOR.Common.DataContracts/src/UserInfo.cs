/*
 * Holds a user account: id, user name and names, password, status, approval and lockout state,
 * password expiry flags, last login, email, time zone and culture, single sign-on and external
 * ids, roles, preferences, admin flag, multi-factor and one-time passcode options, mobile phone
 * details and nested email validation data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    [Serializable]
    [DataContract]
    public class UserInfo
    {
        /// <summary>
        /// UserID is a read-only alias for Id with no DataMember attribute, so it always matches Id
        /// and is not serialized.
        /// </summary>
        public int UserID
        {
            get { return this.Id; }
        }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public UserStatus Status { get; set; }

        [DataMember]
        public bool IsApproved { get; set; }

        /// <summary>
        /// The lockout state, last lockout date, failed-attempt count and attempt window start are
        /// stored as given, and no lockout rule is applied in this class. The non-nullable dates
        /// hold default(DateTime) until they are set.
        /// </summary>
        [DataMember]
        public bool IsLockedOut { get; set; }

        [DataMember]
        public DateTime LastLockedOutDate { get; set; }

        [DataMember]
        public int FailedPasswordAttemptCount { get; set; }

        [DataMember]
        public DateTime FailedPasswordAttemptWindowStart { get; set; }

        [DataMember]
        public bool NoPasswordExpiry { get; set; }

        [DataMember]
        public bool IsPasswordExpired { get; set; }

        [DataMember]
        public DateTime LastLoginDate { get; set; }

        [DataMember]
        public string Email { get; set; }
        
        [DataMember]
        public string TimeZoneId { get; set; }

        /// <summary>
        /// Force cultureCode to be Nullable, to handle an NPE that occurs when a user
        /// attempts to Save a profile without setting a culture Code 
        /// </summary>
        [DataMember]
        public Nullable<MWCultureCode> CultureCode { get; set; }
      
        [DataMember]
        public string SsoLoginId { get; set; }

        [DataMember]
        public string SalesForceUserId { get; set; }
        
        [DataMember]
        public Guid AzureSSOID { get; set; }

        /// <summary>
        /// Roles and Preferences are not initialised, so they stay null until they are assigned.
        /// </summary>
        [DataMember]
        public IList<RoleInfo> Roles { get; set; }

        [DataMember]
        public IList<UserPreference> Preferences { get; set; }

        [DataMember]
        public bool IsAdmin { get; set; }

        /// <summary>
        /// Setting this will enable/disable MFA
        /// </summary>
        [DataMember]
        public MfaStatus MfaStatus { get; set; }

        [DataMember]
        public string BCCUserEmail { get; set; }

        [DataMember]
        public Nullable<long> BCCUserDefaultAccountID { get; set; }

        [DataMember]
        public Nullable<long> BCCUserID { get; set; }

        [DataMember]
        public bool IsEchoPartnerLinked { get; set; }

        /// <summary>
        /// The nested UserEmailInfo has its own UserID, and nothing here keeps it equal to Id.
        /// </summary>
        [DataMember]
        public UserEmailInfo UserEmailInfo { get; set; }

        [DataMember]
        public OneTimePasscodeOption OneTimePasscodeOption { get; set; }
        [DataMember]
        public string MobilePhoneCountry { get; set; }
        [DataMember]
        public string MobilePhoneNumber { get; set; }
    }
}
