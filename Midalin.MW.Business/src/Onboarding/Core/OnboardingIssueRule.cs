/*
 * Generic base for a rule that checks one onboardable and returns a typed result. The explicit
 * interface members let the runner call it untyped, and the cast throws InvalidCastException for a
 * foreign onboardable.
 */
namespace Midalin.MW.Business.Onboarding.Core
{
    public abstract class OnboardingIssueRule<CONDITION_RESULT, ONBOARDABLE> : IOnboardingIssueRule
        where CONDITION_RESULT : IConditionResult
        where ONBOARDABLE : IOnboardable
    {
        protected abstract int GetIssueType();

        int IOnboardingIssueRule.IssueType { get { return GetIssueType(); } }

        public abstract CONDITION_RESULT CheckCondition(ONBOARDABLE onboardable);

        IConditionResult IOnboardingIssueRule.CheckCondition(IOnboardable onboardable)
        { return CheckCondition((ONBOARDABLE)onboardable); }

        /// <summary>
        /// Defaults to true, so the runner skips unavailable onboardables for this rule.
        /// </summary>
        public virtual bool IsAvailabilityRequired() { return true; }
    }
}
