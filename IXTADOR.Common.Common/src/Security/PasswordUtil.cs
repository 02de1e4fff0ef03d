/*
 * Hashes and verifies user passwords with BCrypt's enhanced mode; verification passes SHA-384 as
 * the pre-hash type, so the stored hashes must use that same type.
 */
using BCrypt.Net;

namespace IXTADOR.Common.Common.Security
{
    public static class PasswordUtil
    {
        #region Methods

        public static string EncodeUserPasswordBCrypt(string password)
        {
            // Work factor 11 means 2^11 rounds of key setup; verification reads the cost from the
            // stored hash.
            return BCrypt.Net.BCrypt.EnhancedHashPassword(password, 11);
        }

        public static bool VerifyUserPasswordBCrypt(string password, string hashedPassword)
        {
            return BCrypt.Net.BCrypt.EnhancedVerify(password, hashedPassword, HashType.SHA384);
        }
        #endregion
    }
}
