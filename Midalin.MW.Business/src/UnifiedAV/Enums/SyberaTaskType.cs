/*
 * Task types with explicit values from 1 to 13, so the zero default matches no member.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaTaskType
	{
		SYSTEM_SHUTDOWN = 1,
		SYSTEM_REBOOT = 2,
		AV_SCAN_QUICK = 3,
		AV_SCAN_FULL = 4,
		AV_SCAN_MEDIA = 5,
		AV_SCAN_CUSTOM = 6,
		AV_SCAN_BOOT = 7,
		AV_UPDATE_VPS = 8,
		AV_UPDATE_PRG = 9,
		AV_SHOW_MESSAGE = 10,
		AV_UPDTATE_VPS_NOW = 11,
		AV_UPDATE_PRG_NOW = 12,
		AV_SCAN_FULL_NOW = 13
	}
}
