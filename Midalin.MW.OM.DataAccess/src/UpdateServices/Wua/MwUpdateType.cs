/*
 * Lists update kinds as named byte values from zero to three.
 */
namespace Midalin.MW.OM.DataAccess.UpdateServices.Wua
{
    public enum MwUpdateType : byte
    {
        Driver = 0,

        Detectoid = 1,

        Category = 2,

        Software = 3,
    }
}
