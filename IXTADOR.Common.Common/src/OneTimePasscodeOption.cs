/*
 * Only two options are defined, so the values 1 and 2 have no member.
 */
namespace IXTADOR.Common.Common
{
    public enum OneTimePasscodeOption
    {
        UnConfigured = 0,
        ThirdParty = 3
    }
}
