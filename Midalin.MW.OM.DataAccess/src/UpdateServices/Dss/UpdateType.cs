/*
 * Byte-backed enumeration of five update kinds with explicit values 0 through 4.
 */
namespace Midalin.MW.OM.DataAccess.UpdateServices.Dss
{
    public enum UpdateType : byte
    {
        Driver = 0,
        Detectoid = 1,
        Category = 2,
        UpdateClassification = 3,
        Software = 4
    }
}
