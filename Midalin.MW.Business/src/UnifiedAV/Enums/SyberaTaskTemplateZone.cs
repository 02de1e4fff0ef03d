/*
 * Time zone used by a task template: GMT or the device's local time.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaTaskTemplateZone
	{
		GMT,
		DEVICE_LOCAL
	}
}
