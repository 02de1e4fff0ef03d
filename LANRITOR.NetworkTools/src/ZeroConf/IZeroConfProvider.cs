namespace LANRITOR.NetworkTools.ZeroConf
{
    public interface IZeroConfProvider : IProtocolProvider
    {
        ZeroConfResult[] QueryService(string queryString, int timeOutInSeconds);
        void SendMultiCastQuestion(string queryString, int timeOutInSeconds);
        ZeroConfResult[] RunZeroConfMulticastReceiver();
    }
}
