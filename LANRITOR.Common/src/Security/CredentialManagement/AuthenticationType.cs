namespace LANRITOR.Security.CredentialManagement
{
    /// <summary>
    /// Kind of a credential set; the value is the AuthenticationTypeID stored with the set.
    /// </summary>
    public enum AuthenticationType
    {
        Undefined = 0,
        Windows = 1,
        Snmp = 2,
        SnmpV3 = 3,
        Ssh = 4,
        VMWare = 5,
        VncScreenShare = 6,
        AdminPush = 7,
        NTAuthentication = 8
    }
}
