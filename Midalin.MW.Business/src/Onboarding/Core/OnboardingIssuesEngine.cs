/*
 * Collects rules into an internal runner. On RunRules it passes the per-onboardable results to the
 * repository's SynchronizeOnboardingIssues. AddRule accepts only the non-generic onboarding rule
 * type, and SetRepository changes the target for later runs.
 */
using System.Collections.Generic;

namespace Midalin.MW.Business.Onboarding.Core
{
    public class OnboardingIssuesEngine
    {
        private IOnboardingIssueRepository repository;
        private OnboardingIssueRulesRunner rulesRunner;

        public OnboardingIssuesEngine(IOnboardingIssueRepository repository)
        {
            rulesRunner = new OnboardingIssueRulesRunner();
            this.repository = repository;
        }

        public void AddRule(OnboardingIssueRule rule)
        {
            rulesRunner.AddRule(rule);
        }

        public void RunRules(IEnumerable<IOnboardable> onboardables)
        {
            Dictionary<IOnboardable, List<IConditionResult>> rulesResult = rulesRunner.RunRules(onboardables);
            // Synchronization starts only after every rule has run over every onboardable.
            repository.SynchronizeOnboardingIssues(rulesResult);
        }

        public List<IOnboardingIssueRule> GetRules()
        {
            return rulesRunner.GetRules();
        }

        public void SetRepository(IOnboardingIssueRepository repository)
        {
            this.repository = repository;
        }
    }
}
