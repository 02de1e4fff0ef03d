namespace LANRITOR.Common.Automation
{
	/// <summary>
	/// Status of a data export job
	/// </summary>
	[System.Serializable]
	public enum ExportJobStatus
	{
		/// <summary>
		/// Zero is the default, so an unset status reads as Pending.
		/// </summary>
		Pending = 0,
		Ready = 1,
		NotFound = 2
	}
}
