using System.Security.Principal;

namespace LANRITOR.Setup
{
    /// <summary>
    /// Accounts the setup grants rights to.
    /// </summary>
    public static class UserAccount
    {
        /// <summary>
        /// The local name of the well-known Everyone group (S-1-1-0); the English name where the
        /// SID cannot be translated.
        /// </summary>
        public static string GetEveryoneAccountName()
        {
            try
            {
                return new SecurityIdentifier(WellKnownSidType.WorldSid, null).Translate(typeof(NTAccount)).Value;
            }
            catch (System.Exception)
            {
                return "Everyone";
            }
        }

        /// <summary>
        /// The current user is in the local Administrators group.
        /// </summary>
        public static bool IsAdministrator()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// The current user is in the Domain Admins group of the domain the user signed in to.
        /// </summary>
        public static bool IsDomainAdministrator()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(System.Environment.UserDomainName + @"\Domain Admins");
        }
    }
}
