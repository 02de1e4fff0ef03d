/*
 * Runs one command from an untyped payload, reporting success as bool.
 */
namespace LANRITOR.Common
{
	public interface IProcessGenericCommand
	{
		bool ExecuteCommand(object payload);
	}
}
