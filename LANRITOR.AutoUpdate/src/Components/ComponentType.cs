/*
 * Numbers each kind of component; All is zero, so it is the default value of an unset field.
 */
namespace LANRITOR.AutoUpdate.Components
{
    /// <summary>
    /// Component's type
    /// </summary>
    public enum ComponentType
    {
        All = 0,
        PolicyModule = 1,
        ServiceModule = 2,
        Report = 3,
        Script = 4,
        PrinterTransform = 5,
        ServiceDeskModule = 6
    }
}
