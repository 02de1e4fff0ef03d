using System;
using System.Linq;

namespace LANRITOR.Common
{
    public class SecurityGroupPolicyInfo
    {
        /// <summary>
        /// Gets the name of the GroupPolicy Object.
        /// </summary>
        public String DisplayName { get; set; }

        /// <summary>
        /// Gets the name of the domain that the policy comes from.
        /// </summary>
        public String DomainName { get; set; }

        /// <summary>
        /// Gets the distinguished Name of the GroupPolicy Object.
        /// </summary>
        public String Path { get; set; }

        /// <summary>
        /// Gets a 16 byte array that represents the globally unique ID of this policy.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets the last time this policy was modified.
        /// </summary>
        public Nullable<DateTime> PolicyLastModifiedTime { get; set; }

        /// <summary>
        /// Gets the number of passwords to be remembered.
        /// </summary>
        public Nullable<Int32> PasswordHistorySize { get; set; }

        /// <summary>
        /// Gets the max password age before the password must be changed.
        /// </summary>
        public Nullable<Int32> MaxPasswordAge { get; set; }

        /// <summary>
        /// Gets the password complexity.
        /// </summary>
        public Nullable<Boolean> PasswordComplexity { get; set; }

        /// <summary>
        /// Gets the store password with reversible encryption.
        /// </summary>
        public Nullable<Boolean> StorePasswordWithReversibleEncription { get; set; }

        /// <summary>
        /// Gets the number of bad attempts before the account is locked out.
        /// </summary>
        public Nullable<Int32> LockoutBadCount { get; set; }

    }
}
