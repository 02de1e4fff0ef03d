namespace Midalin.MW.RemoteControlServer.Business
{
    /// <summary>
    /// Handle of the session managers on the expert system; they only create it.
    /// </summary>
    public class ExpertSystemProxy
    {
    }
}
