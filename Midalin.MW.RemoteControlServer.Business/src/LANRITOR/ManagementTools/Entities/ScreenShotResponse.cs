using System.Runtime.Serialization;

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Answer of IScreenShot.TakeScreenShot: whether the screen shot of the target desktop was taken.
    /// </summary>
    [DataContract]
    public class ScreenShotResponse : OperationResult
    {
    }
}
