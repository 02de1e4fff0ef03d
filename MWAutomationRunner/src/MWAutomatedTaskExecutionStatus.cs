namespace MWAutomationRunner
{
    /// <summary>
    /// Values of MWAutomatedTaskExecutionResult.Status, written as a number into the result XML.
    /// </summary>
    public static class MWAutomatedTaskExecutionStatus
    {
        public const int NormalCompletion = 1;
        public const int Timeout = 2;
        public const int SystemError = 3;
    }
}
