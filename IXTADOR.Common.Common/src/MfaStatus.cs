/*
 * Three multi-factor authentication states, numbered 0 to 2 in declared order.
 */
namespace IXTADOR.Common.Common
{
    public enum MfaStatus
    {
        Disabled = 0,
        UnConfigured,
        Configured
    }
}
