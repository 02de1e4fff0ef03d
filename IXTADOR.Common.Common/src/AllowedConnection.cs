namespace IXTADOR.Common.Common
{
    /// <summary>
    /// One entry of OMProxySettings.AllowedConnections; no member of it is read yet.
    /// </summary>
    public class AllowedConnection
    {
    }
}
