/*
 * Which agent identifier an assignment uses: ID or UUID.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaAssignType
	{
		AGENT_ID,
		AGENT_UUID
	}
}
