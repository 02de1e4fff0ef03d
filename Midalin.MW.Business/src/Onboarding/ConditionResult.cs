/*
 * Onboarding result that stores the issue type as OnboardingIssueTypeID and casts it to and from
 * the int that the generic base exchanges with the runner.
 */
namespace Midalin.MW.Business.Onboarding
{
    public class ConditionResult : Core.ConditionResult<OnboardingIssue>
    {
        public OnboardingIssueTypeID IssueType { get; set; }

        public ConditionResult(){}

        protected override int GetIssueType()
        {
            return (int) IssueType;
        }

        protected override void SetIssueType(int issueType)
        {
            IssueType = (OnboardingIssueTypeID) issueType;
        }
    }
}
