/*
 * Lists site kinds starting at 1, so the default 0 matches no member.
 */
namespace IXTADOR.Common.Common
{
    public enum SiteType
    {
        LA = 1,
        OM = 2,
        Customer = 3,
        ManagedEdgeSite = 4,
        Other = 99
    }
}
