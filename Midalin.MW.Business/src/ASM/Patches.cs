namespace Midalin.MW.Business.ASM
{
	/// <summary>
	/// Values are fixed numbers, so they can be stored and compared across components.
	/// </summary>
	public enum PatchToolsState
	{
		/// <summary>
		/// A device has PTBS installed and configured. 
		/// </summary>
		Installed = 0,

		/// <summary>
		/// A device has conflicting PTBS version installed.
		/// </summary>
		InstallationFailed = 1,

		/// <summary>
		/// ESS did not yet send down installation message to a device really fast so PatchTools 
		/// installation process didn't start yet at this point.
		/// </summary>
		PendingConfiguration = 2
	}

	public enum PatchToolsMode
	{
		/// <summary>
		/// 0 is the default, so an uninitialized mode means scan without patching.
		/// </summary>
		ScanOnly = 0,

		/// <summary>
		/// Patch only missing critical and important patches. 
		/// </summary>
		Patch = 1
	}
}
