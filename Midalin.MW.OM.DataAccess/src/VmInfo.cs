/*
 * Holds one VmInfo row as ParseVmInfo fills it; properties whose column was DBNull stay null,
 * false or Guid.Empty.
 */
using System;

namespace Midalin.MW.OM.DataAccess
{
	public class VmInfo
	{
		public Guid HostDeviceGuid
		{
			get;
			set;
		}

		public Guid GuestDeviceGuid
		{
			get;
			set;
		}

		public string Edition
		{
			get;
			set;
		}

		public bool IsHost
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}

		public string VmType
		{
			get;
			set;
		}

		public string Version
		{
			get;
			set;
		}

		public Guid Uuid
		{
			get;
			set;
		}

		public string VMName
		{
			get;
			set;
		}
	}
}
