/*
 * One name/value pair attached to an onboarding issue.
 */
namespace Midalin.MW.Business.Onboarding.Core
{
    public class OnboardingIssueParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
