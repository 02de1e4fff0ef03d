/*
 * Binds the generic rule to ConditionResult and IOnboardable. Subclasses supply IssueType as an
 * enum, which is cast to int for the runner.
 */
using Midalin.MW.Business.Onboarding.Core;

namespace Midalin.MW.Business.Onboarding
{
    public abstract class OnboardingIssueRule : OnboardingIssueRule<ConditionResult, IOnboardable>
    {
        public abstract OnboardingIssueTypeID IssueType { get; }

        protected override int GetIssueType()
        {
            return (int) IssueType;
        }
    }
}
