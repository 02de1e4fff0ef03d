/*
 * Reasons a login may be refused, numbered from 0 in declared order, so reordering members changes
 * their values.
 */
namespace IXTADOR.Common.Common
{
    public enum LoginFaultReason
    {
        PasswordExpired = 0,
        UserDisabled,
        UserLockedOut,
        UserNotFound,
        InvalidVar,
        ForcedSSOLogin
    }
}
