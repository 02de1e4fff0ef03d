/*
 * Holds rules in the order they were added and runs every rule against every onboardable, grouping
 * the kept results by onboardable.
 */
using System.Collections.Generic;

namespace Midalin.MW.Business.Onboarding.Core
{
    public class OnboardingIssueRulesRunner
    {
        private List<IOnboardingIssueRule> rules;

        public OnboardingIssueRulesRunner()
        {
            rules = new List<IOnboardingIssueRule>();
        }

        public void AddRule(IOnboardingIssueRule rule)
        {
            rules.Add(rule);
        }

        public Dictionary<IOnboardable, List<IConditionResult>> RunRules(IEnumerable<IOnboardable> onboardables)
        {
            Dictionary<IOnboardable, List<IConditionResult>> result = new Dictionary<IOnboardable, List<IConditionResult>>();

            foreach (IOnboardable onboardable in onboardables)
            {
                List<IConditionResult> onboardableResults = new List<IConditionResult>();
                // The entry is added before any rule runs, so an onboardable with no kept results
                // still maps to an empty list. A duplicate onboardable makes Dictionary.Add throw
                // ArgumentException.
                result.Add(onboardable, onboardableResults);
                foreach (IOnboardingIssueRule rule in rules)
                {
                    if (rule.IsAvailabilityRequired() && !onboardable.IsAvailable())
                        continue;

                    IConditionResult checkResult = rule.CheckCondition(onboardable);
                    // The rule's type overwrites the result's, so each stored result carries the
                    // type of the rule that produced it.
                    checkResult.IssueType = rule.IssueType;

                    // Only None is dropped.
                    if(checkResult.ConditionResultEnum != ConditionResultEnum.None)
                        onboardableResults.Add(checkResult);
                }
            }

            return result;
        }

        public List<IOnboardingIssueRule> GetRules()
        {
            // Returns a copy, so adding to or removing from it leaves the runner's rules
            // unchanged.
            return new List<IOnboardingIssueRule>(this.rules);
        }
    }
}
