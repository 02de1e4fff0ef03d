/*
 * Lists site states numbered 0 to 4, with Unknown set apart at 99.
 */
namespace IXTADOR.Common.Common
{
    public enum SiteStatus
    {
        New = 0,
        Approved = 1,
        Rejected = 2,
        OnHold = 3,
        Uninstalled = 4,
        Unknown = 99
    }
}
