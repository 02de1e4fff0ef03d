/*
 * Lists user account states; the default value 0 is Unknown.
 */
namespace IXTADOR.Common.Common
{
    public enum UserStatus
    {
        Unknown = 0,
        Active = 1,
        Disabled = 2,
    }
}
