namespace Midalin.MW.Business.Onboarding
{
	public enum OnboardingIssueTypeID
	{
		/// <summary>
		/// [NoWmi] - OnboardingIssueType: NoWmi
		/// </summary>
		NoWmi = 1,

		/// <summary>
		/// [NoSnmp] - OnboardingIssueType: NoSnmp
		/// </summary>
		NoSnmp = 2,

		/// <summary>
		/// [NoSsh] - OnboardingIssueType: NoSsh
		/// </summary>
		NoSsh = 3,

		/// <summary>
		/// [NoIcmp] - OnboardingIssueType: NoIcmp
		/// </summary>
		NoIcmp = 5,

		/// <summary>
		/// [NoAdminShare] - OnboardingIssueType: NoAdminShare
		/// </summary>
		NoAdminShare = 6,

		/// <summary>
		/// [NoDM] - OnboardingIssueType: NoDM
		/// </summary>
		NoDM = 7,

		/// <summary>
		/// [NoRdp] - OnboardingIssueType: NoRdp
		/// </summary>
		NoRdp = 8,

		/// <summary>
		/// [UnknownDevice] - OnboardingIssueType: UnknownDevice
		/// </summary>
		UnknownDevice = 9,

		/// <summary>
		/// [NoMonitoring] - OnboardingIssueType: NoMonitoring
		/// </summary>
		NoMonitoring = 10,		

		/// <summary>
		/// [NoVSphereSdk] - OnboardingIssueType: NoVSphereSdk
		/// </summary>
		NoVSphereSdk = 11
	}

	/// <summary>
	/// Message IDs are stored values with gaps at 18, 19 and 24; add new ones at the end.
	/// </summary>
	public enum OnboardingMessageID
	{
		WindowsNoWmi = 1,
		WindowsNoWmiAccessDenied = 2,
		WindowsNoRdp = 3,
		WindowsLaptopNoDm = 4,
		PrinterNoSnmp = 5,
		PrinterNoSnmpAdminUrl = 6,
		PrinterNoSnmpSnmpV3 = 7,
		RouterNoSnmp = 8,
		RouterNoSnmpAdminUrl = 9,
		RouterNoSnmpSnmpV3 = 10,
		SwitchNoSnmp = 11,
		SwitchNoSnmpAdminUrl = 12,
		SwitchNoSnmpSnmpV3 = 13,
		MacNotSsh = 14,
		MacNotSshAccessDenied = 15,
		UnknownDevice = 16,
		ArpOnlyDevice = 17,
		MacNotSnmp = 20,
		MacNotSnmpV3 = 21,
		UnixNotSnmp = 22,
		UnixNotSnmpV3 = 23,
		UnixNotSsh = 25,
		UnixNotSshAccessDenied = 26,
		WindowsNoAdminShare = 27,
		NoPolicyModuleDevice = 28,
		WindowsNoAdminShareErrorCode = 29,
		WindowsNoAdminShareExceptionMessage = 30,
		NoVSphereSdkAccessDenied = 31
	}
}
