using Midalin.MW.Business.Onboarding;

namespace Midalin.MW.Business.Onboarding.Core
{
	public interface IConditionResult
	{
		int IssueType { get; set; }
		ConditionResultEnum ConditionResultEnum { get; set; }
		/// <summary>
		/// Read-only, unlike the two settable members above.
		/// </summary>
		OnboardingIssue OnboardingIssue { get; }
	}

	public enum ConditionResultEnum
	{
		/// <summary>
		/// Unknown is 0, so an unset result is neither met nor not met.
		/// </summary>
		Unknown = 0,
		ConditionMet = 1,
		ConditionNotMet = 2,
		/// <summary>
		/// The rule has nothing to say about the onboardable; the runner leaves the result out.
		/// </summary>
		None = 3
	}

	/// <summary>
	/// Each rule corresponds 1:1 to an OnboardingIssueType.
	/// </summary>
	public interface IOnboardingIssueRule
	{
		/// <summary>
		/// If false, the rule will run when we don't have access to the device/site.
		/// </summary>
		bool IsAvailabilityRequired();

		/// <summary>
		/// Each rule basically checks for an issue on a given OnboardingIssueType
		/// </summary>
		int IssueType { get; }

		/// <summary>
		/// Instance method to check the condition. If all necessary conditions are met, it returns the problem instance, otherwise null.
		/// </summary>
		IConditionResult CheckCondition(IOnboardable onboardable);
	}

	/// <summary>
	/// Any object that implements this interface can be reviewed for OnboardingIssues.
	/// </summary>
	public interface IOnboardable
	{
		/// <summary>
		/// This indicates if the Onboardable objects needs to be online to be evaluated.
		/// </summary>
		bool IsAvailable();
	}
}
