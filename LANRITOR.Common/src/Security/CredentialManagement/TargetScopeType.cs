namespace LANRITOR.Security.CredentialManagement
{
    /// <summary>
    /// Kind of object a credential set is linked to (SecurableTypeID).
    /// </summary>
    public enum TargetScopeType
    {
        Customer = 1,
        Device = 2
    }
}
