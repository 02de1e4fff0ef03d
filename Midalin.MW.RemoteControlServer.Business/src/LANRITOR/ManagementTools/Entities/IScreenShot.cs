#region Using directives

using System.ServiceModel;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Contrct defining screenshot management over the binding.
    /// </summary>
    [ServiceContract]
    public interface IScreenShot
    {
        /// <summary>
        /// Determines if the Screenshot service is up and running.
        /// </summary>
        [OperationContract]
        bool IsOnline();

        /// <summary>
        /// Takesa screen shot of the target desktop.
        /// </summary>
        [OperationContract]
        ScreenShotResponse TakeScreenShot();
    }
}
