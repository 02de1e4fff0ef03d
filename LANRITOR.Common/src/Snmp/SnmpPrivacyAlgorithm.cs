/*
 * Values run 0 to 6; None is 6, so the default is DES.
 */
namespace LANRITOR.Common.Snmp
{
    public enum SnmpPrivacyAlgorithm
    {
        DES,
        AES,
        TripleDES,
        AES128,
        AES192,
        AES256,
        None
    }
}
