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

		/// <summary>
		/// xsd-ignore
		/// </summary>
		Failed, 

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
		StartedByAutomation
	}
}
