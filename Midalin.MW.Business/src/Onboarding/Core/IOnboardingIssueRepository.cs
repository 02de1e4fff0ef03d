/*
 * Contract that syncs onboarding issues from each onboardable object's condition results.
 */
using System.Collections.Generic;

namespace Midalin.MW.Business.Onboarding.Core
{
	public interface IOnboardingIssueRepository
	{
		void SynchronizeOnboardingIssues(Dictionary<IOnboardable, List<IConditionResult>> conditionResults);
	}
}
