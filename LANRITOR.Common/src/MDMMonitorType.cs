/*
 * Four monitor kinds, implicitly numbered zero to three in declared order.
 */
namespace LANRITOR.Common
{
	public enum MDMMonitorType
	{
		JailBreak,
		SIMCardTampered,
		Availability,
		IsRoaming
	}
}
