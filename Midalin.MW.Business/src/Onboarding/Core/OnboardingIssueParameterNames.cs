/*
 * Shared parameter names, so the code that writes OnboardingIssueParameter entries and the code
 * that reads them use identical keys.
 */
namespace Midalin.MW.Business.Onboarding.Core
{
    public class OnboardingIssueParameterNames
    {
        public const string ERROR_CODE = "ErrorCode";
        public const string EXCEPTION_MESSAGE = "ExceptionMessage";
        public const string ADMIN_URL = "AdminUrl";
    }
}
