namespace Midalin.MW.OM.Business.RemoteAccess.Servers
{
    /// <summary>
    /// A server application that is copied to the device for a session and removed after it.
    /// </summary>
    public interface IPushableServer
    {
        bool Push();

        void Pull();
    }
}
