using System.IO;

namespace Midalin.MW.Business
{
	public enum ResourceScope : int
	{
		/// <summary>
		/// Only the first member is explicit, so the rest count up from it: GlobalNetwork is 2,
		/// Remembered 3, Recent 4, Context 5.
		/// </summary>
		Connected = 0x00000001, // enumerate currently connected resources
		GlobalNetwork, // enumerate all resources on the network
		Remembered, // enumerate remembered (persistent) connections
		Recent, // enumerate recent connections
		Context// Network neighborhood context
	}

	public enum ResourceType : int
	{
		Any = 0,
		Disk = 0x00000001,
		Print = 0x00000002,
		/// <summary>
		/// Values are bit flags; 4 is not defined here.
		/// </summary>
		Reserved = 0x00000008		
	}

	public enum ResourceDisplaytype : int
	{
		Generic,
		Domain,
		Server,
		Share,
		File,
		Group,
		Network,
		Root,
		Shareadmin,
		Directory,
		Tree,
		Ndscontainer
	}
}
