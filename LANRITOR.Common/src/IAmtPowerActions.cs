/*
 * Turns a device on, off or resets it by ID, returning bool.
 */
namespace LANRITOR.Common
{
	public interface IAmtPowerActions
	{
		bool TurnOnDevice(int deviceID);
		bool TurnOffDevice(int deviceID);
		bool ResetDevice(int deviceID);
	}
}
