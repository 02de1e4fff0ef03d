using System;
using System.Security.Principal;

namespace LANRITOR.Common
{
    public class SecurityUserInfo
    {
        /// <summary>
        /// Gets the user's logon name.
        /// </summary>
        public String LogOnName { get; set; }

        /// <summary>
        /// Gets the Security Identifier value converted to string format.
        /// </summary>
        public String SID { get; set; }

        /// <summary>
        /// Gets the user's distinguishedName.
        /// </summary>
        public String DistinguishedName { get; set; }

        /// <summary>
        /// Gets the wheater the account is a Domain account.
        /// </summary>
        public Boolean IsDomainAccount { get; set; }

        /// <summary>
        /// Gets the flag that determines if the user account is enabled or not.
        /// </summary>
        public Boolean AccountEnabled { get; set; }

        /// <summary>
        /// Gets the user's account pwdLastSet date.
        /// </summary>
        public Nullable<DateTime> LastPwdChangeTime { get; set; }

        /// <summary>
        /// Gets the user's account accountExpires date.
        /// </summary>
        public Nullable<DateTime> AccountExpirationDate { get; set; }

        /// <summary>
        /// Gets the flag that determines if the password cannot be changed by the user.
        /// </summary>
        public Boolean CannotChangePassword { get; set; }

        /// <summary>
        /// Gets the user's account whenCreated date.
        /// </summary>
        public Nullable<DateTime> AccountCreatedTime { get; set; }

        /// <summary>
        /// Gets the flag that determines if the user is required to have a password.
        /// </summary>
        public Boolean IsPasswordNotRequired { get; set; }

        /// <summary>
        /// Gets the flag that determines if the password expires or not.
        /// </summary>
        public Boolean IsPasswordNeverExpired { get; set; }

        /// <summary>
        /// Gets the flag that determines if the password is stored with reversible encryption.
        /// </summary>
        public Boolean AllowReversiblePasswordEncryption { get; set; }

        /// <summary>
        /// For a user that doesn't require a password and is not scheduled to expire anytime soon, <value>null</value> is returned
        /// </summary>
        public Nullable<DateTime> PasswordExpirationDate { get; set; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the user's last logon.
        /// </summary>
        public Nullable<DateTime> LastLogonTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the mail.
        /// </summary>
        /// <value>The mail.</value>
        public string Mail { get; set; }

    }
}
