using System;

namespace LANRITOR.Security.CredentialManagement
{
    /// <summary>
    /// Marks a credential property whose value is stored encrypted.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SensitiveDataAttribute : Attribute
    {
    }
}
