/*
 * A single yes-or-no check of whether the implementer is online.
 */
namespace LANRITOR.Common
{
	public interface IConnectivityTester
	{
		bool IsOnline();
	}
}
