/*
 * Int-backed automated package results; Any is zero, so an unset field defaults to Any.
 */
namespace LANRITOR.Common.AttributeBasedAlert
{
    /// <summary>
    /// 0 - Any
    /// 1 - CompletedSuccessfully
    /// 2 - CompletedWithError
    /// </summary>
    public enum AutomatedPackageResult
    {
        Any = 0,

        CompletedSuccessfully = 1,

        CompletedWithError = 2
    }
}
