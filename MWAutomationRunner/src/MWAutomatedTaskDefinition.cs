/*
 * Enumerations read by the package executor: check types pick which part of a finished script
 * result a chain item or notification tests, and action types say what follows a matching chain
 * item.
 */
namespace MWAutomationRunner
{
    public enum MWAutomatedTaskExecutionType
    {
        Script = 1,
        Package = 2,
    }

    public enum MWAutomatedTaskPackageActionType
    {
        Unknow = 0,
        GoToNode = 1,
        ExitFromPackage = 2,
        ExitFromBranching = 3,
    };

    public enum MWAutomatedTaskPackageCheckType
    {
        ReturnCodeEquals = 1,
        ReturnCodeNotEquals = 2,
        StandardErrorEquals = 3,
        StandardErrorNotEquals = 4,
        StandardErrorContains = 5,
        StandardErrorNotContains = 6,
        StandardErrorRegex = 7,
        StandardOutputEquals = 8,
        StandardOutputNotEquals = 9,
        StandardOutputContains = 10,
        StandardOutputNotContains = 11,
        StandardOutputRegex = 12,
    };

}
