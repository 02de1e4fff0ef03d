/*
 * Base issue record with a name/value parameter list, created empty so callers can add to it
 * without a null check.
 */
using System.Collections.Generic;

namespace Midalin.MW.Business.Onboarding.Core
{
    public class OnboardingIssue
    {
        public List<OnboardingIssueParameter> Parameters { get; set; }

        public OnboardingIssue()
        {
            Parameters = new List<OnboardingIssueParameter>();
        }
    }
}
