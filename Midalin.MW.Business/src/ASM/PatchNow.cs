/*
 * Outcome codes and states for a patch-now request. Reason codes 1 to 3 are general failures;
 * codes from 1000 upward name a device, site, WMI, SSH or tool condition, spaced in steps that
 * leave gaps.
 */
namespace Midalin.MW.Business.ASM
{
	public enum ASMPatchNowReasonCodeEnum
	{
		None = 0,

		UnknownError = 1,

		Expired = 2,

		ExpiredWithOMCommandStillPending = 3,

		DeviceDoesNotExists = 1000,

		DeviceIsDown = 1010,

		SiteIsDown = 1015,

		DeviceWmiIsDisabled = 1020,

		PTBSIsNotInstalled = 1030,

		PTBSVersionDoesNotSupportPatchNow = 1040,

		DevicePatchToolsVersionNotSupported = 1050,

		ScriptRunnerReturnedError = 1060,

		DeploymentOrchestratorReturnedError = 1070,

		OMUpgradeRequired = 1080,

		UnreachableDevice = 1090,

		DeviceSshIsDisabled = 1100,

		MacDeviceNotManagedByOM = 1110
	}

	public enum ASMPatchNowStatusEnum
	{
		None = 0,

		Pending = 1,

		Installing = 2,

		Completed = 3,

		Failed = 4
	}
}
