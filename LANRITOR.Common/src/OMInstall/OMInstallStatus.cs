namespace LANRITOR.Common.OMInstall
{
	public enum OMInstallStatus
	{
		/// <summary>
		/// xsd-ignore
		/// </summary>
		Pending=1, 

		/// <summary>
		/// xsd-ignore
		/// </summary>
		PrimaryInstallerRetrieved, 

		/// <summary>
		/// xsd-ignore
		/// </summary>
		SecondaryInstallerRetrieved,

		/// <summary>
		/// xsd-ignore
		/// </summary>
		Succeeded, 
		Success = Succeeded,
		INSTALLSUCCEEDED = Succeeded,

		/// <summary>
		/// xsd-ignore
		/// </summary>
		Failed, 
		Error = Failed,

		/// <summary>
		/// xsd-ignore
		/// </summary>
		NoResponse,

		/// <summary>
		/// xsd-ignore
		/// </summary>
		PrerequisiteFailed, 

		/// <summary>
		/// xsd-ignore
		/// </summary>
		RebootPending, 
		RequireReboot = RebootPending,
		INSTALLSUCCEEDEDREQUIREDREBOOT = RebootPending,

		/// <summary>
		/// xsd-ignore
		/// </summary>
		InProgress,

		/// <summary>
		/// xsd-ignore
		/// </summary>
		TaskScheduledByAutomation,

		/// <summary>
		/// xsd-ignore
		/// </summary>
		StartedByAutomation,

		/// <summary>
		/// The install ran but a step of it failed (MWInstallManager).
		/// </summary>
		Warning
	}
}
