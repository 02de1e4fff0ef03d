namespace LANRITOR.Communication.Wcf
{
    /// <summary>
    /// Specifies the security mode for "netHttpBinding".
    /// </summary>
    public enum NetHttpSecurityMode
    {
        /// <summary>
        /// To use transport level security for the net.tcp binding.
        /// </summary>
        Transport,
        /// <summary>
        /// To use security at the transport level with a client credential of type None.
        /// </summary>
        TransportCredentialOnly,
        /// <summary>
        /// To use no security.
        /// </summary>
        None,
    }
}
