namespace LANRITOR.Common.Wmi
{
    /// <summary>
    /// Error types which users might recieve when trying to validate their wmi credentials
    /// </summary>
    public enum WmiErrorTypes
    {
        /// <summary>
        /// Implicit values start at 0, so a default value reads as InvalidCredential.
        /// </summary>
        InvalidCredential,
        PortIsClosed,
        Others,
    }
}
