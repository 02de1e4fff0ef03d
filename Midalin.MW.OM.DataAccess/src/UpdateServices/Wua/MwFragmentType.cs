/*
 * Byte-backed fragment kinds 0 through 5, matching the Dss FragmentType names and values one for
 * one.
 */
namespace Midalin.MW.OM.DataAccess.UpdateServices.Wua
{
    public enum MwFragmentType : byte
    {
        Published = 0,
        Core = 1,
        Extended = 2,
        VerificationRule = 3,
        LocalizedProperties = 4,
        Eula = 5
    }
}
