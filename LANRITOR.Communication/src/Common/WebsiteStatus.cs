/*
 * Website reachability; Down is 0, so an unset value reads as down.
 */
namespace LANRITOR.Communication.Common
{
    public enum WebsiteStatus
    {
        Down = 0,
        Up = 1
    }
}
