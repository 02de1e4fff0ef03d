namespace LANRITOR.Sdk.Credentials
{
    /// <summary>
    /// Abstract representation of credentials definition.  Implemented by
    /// <see cref="T:LANRITOR.Sdk.Credentials.OAuthCredentialsDefinition"/>.
    /// </summary>
    /// <remarks>
    /// Added to SDK in version 23.2.1.1.
    /// </remarks>
    public abstract class CredentialsDefinition
    {
        internal abstract void SubclassLock();

        protected CredentialsDefinition()
        {
        }
    }
}
