/*
 * Unsigned enum with two default values: SC is 0, OM is 1.
 */
namespace Midalin.MW.Install.Business.PreUpgrade
{
    public enum ProductInitial : uint
    {
        SC,
        OM
    }
}
