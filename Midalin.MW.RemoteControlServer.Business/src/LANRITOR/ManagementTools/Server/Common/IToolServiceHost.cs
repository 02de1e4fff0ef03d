using System.ServiceModel.Channels;

namespace LANRITOR.ManagementTools.Server.Common
{
    /// <summary>
    /// A tool service that the agent finds through MEF and hosts on the services port.
    /// </summary>
    public interface IToolServiceHost
    {
        void Start(Binding binding, int port);

        void Stop();
    }
}
