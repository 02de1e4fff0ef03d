/*
 * Names four kinds of access numbered 1 to 4, so the default value 0 matches no member.
 */
namespace IXTADOR.Common.Common
{
    public enum AccessType
    {
        View = 1,
        Modify = 2,
        Do = 3,
        Run = 4
    }
}
