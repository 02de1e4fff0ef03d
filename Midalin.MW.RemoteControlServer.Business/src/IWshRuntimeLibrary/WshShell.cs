namespace IWshRuntimeLibrary
{
	/// <summary>
	/// The WScript.Shell coclass: "new WshShell()" creates the COM object and hands out its IWshShell.
	/// </summary>
	[System.Runtime.InteropServices.Guid("F935DC21-1CF0-11D0-ADB9-00C04FD58A0B")]
	[System.Runtime.InteropServices.CoClass(typeof(WshShellClass))]
	[System.Runtime.InteropServices.ComImport()]
	public interface WshShell : IWshShell
	{
	}

	[System.Runtime.InteropServices.Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComImport()]
	public class WshShellClass
	{
	}
}
