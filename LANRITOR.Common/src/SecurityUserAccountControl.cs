using System;

namespace LANRITOR.Common
{
    public class SecurityUserAccountControl
    {
        private const int EncryptedTextPasswordAllowed = 128;

        public SecurityUserAccountControl(int userAccountControlValue)
        {
            IsDisabled = (userAccountControlValue & (int)UserAccountControlEnum.AccountDisabled) == (int)UserAccountControlEnum.AccountDisabled;
            IsLocked = (userAccountControlValue & (int)UserAccountControlEnum.AccountLockedOut) == (int)UserAccountControlEnum.AccountLockedOut;
            CannotChangePassword = (userAccountControlValue & (int)UserAccountControlEnum.CannotChangePassword) == (int)UserAccountControlEnum.CannotChangePassword;
            IsPasswordNotRequired = (userAccountControlValue & (int)UserAccountControlEnum.NoPasswordRequired) == (int)UserAccountControlEnum.NoPasswordRequired;
            IsPasswordNeverExpired = (userAccountControlValue & (int)UserAccountControlEnum.DontExpirePasswordset) == (int)UserAccountControlEnum.DontExpirePasswordset;
            IsPasswordExpired = (userAccountControlValue & (int)UserAccountControlEnum.PasswordExpired) == (int)UserAccountControlEnum.PasswordExpired;
            AllowReversiblePasswordEncryption = (userAccountControlValue & EncryptedTextPasswordAllowed) == EncryptedTextPasswordAllowed;
        }

        /// <summary>
        /// Gets the flag that determines if the user is disabled.
        /// </summary>
        public Boolean IsDisabled { get; set; }

        /// <summary>
        /// Gets the flag that determines if the user is locked out.
        /// </summary>
        public Boolean IsLocked { get; set; }

        /// <summary>
        /// Gets the flag that determines if the passowrd is expired.
        /// </summary>
        public Boolean IsPasswordExpired { get; set; }

        /// <summary>
        /// Gets the flag that determines if the password cannot be changed by the user.
        /// </summary>
        public Boolean CannotChangePassword { get; set; }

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

    }
}
