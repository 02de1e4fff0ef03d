/*
 * Onboarding issue for one device, adding its device GUID, issue type and message ID to the base
 * parameter list.
 */
using System;

namespace Midalin.MW.Business.Onboarding
{
    public class OnboardingIssue : Core.OnboardingIssue
    {
        public Guid DeviceGuid { get; set; }
        public OnboardingIssueTypeID IssueType { get; set; }
        public OnboardingMessageID Message { get; set; }
        public OnboardingIssue() {}
    }
}
