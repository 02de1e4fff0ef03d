/*
 * Open-port collection outcome codes; both values are negative.
 */
using Midalin.MW.Business.UnifiedAV.Enums;

namespace Midalin.MW.Business
{
	public enum OpenPortStatus
	{
		CollectionSucceeded = -2,
		CollectionFailed = -1
	}
}
