/*
 * Generic base for a rule's outcome: a result enum that starts as Unknown, an optional typed
 * issue, and an issue type that the runner sees as an int. The int goes through abstract get and
 * set hooks, so each subclass keeps it as its own enum type. A result left at Unknown is kept by
 * the runner.
 */
namespace Midalin.MW.Business.Onboarding.Core
{
    public abstract class ConditionResult<ONBOARDING_ISSUE> : IConditionResult where ONBOARDING_ISSUE : OnboardingIssue
    {
        protected abstract int GetIssueType();
        protected abstract void SetIssueType(int issueType);

        public ConditionResultEnum ConditionResultEnum { get; set; }
        public ONBOARDING_ISSUE OnboardingIssue { get; set; }
        OnboardingIssue IConditionResult.OnboardingIssue { get { return OnboardingIssue; } }

        public ConditionResult()
        {
            ConditionResultEnum = ConditionResultEnum.Unknown;
        }

        int IConditionResult.IssueType
        {
            get
            {
                return GetIssueType();
            }
            set
            {
                SetIssueType(value);
            }
        }
    }
}
