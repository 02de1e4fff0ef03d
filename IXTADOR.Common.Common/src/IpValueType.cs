/*
 * Names three ways of giving addresses, numbered from 1, so 0 matches none.
 */
namespace IXTADOR.Common.Common
{
    public enum IpValueType
    {
        Single = 1,
        Range = 2,
        Mask = 3
    }
}
