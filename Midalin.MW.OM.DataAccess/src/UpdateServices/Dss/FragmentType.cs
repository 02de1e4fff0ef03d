/*
 * Byte-backed enumeration of six fragment kinds with explicit values 0 through 5.
 */
namespace Midalin.MW.OM.DataAccess.UpdateServices.Dss
{
    public enum FragmentType : byte
    {
        Published = 0,
        Core = 1,
        Extended = 2,
        VerificationRule = 3,
        LocalizedProperties = 4,
        Eula = 5
    }
}
