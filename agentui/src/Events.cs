using System.Security.AccessControl;
using System.Threading;

namespace agentui
{
	internal static class Events
	{
		// Signals a named event that another process created (the backup UI waits on it); false when
		// no such event exists. Under Mono named events are not shared between processes, so it
		// gives false there.
		public static bool SetEvent(string name)
		{
			EventWaitHandle handle;
			if (!EventWaitHandle.TryOpenExisting(name, EventWaitHandleRights.Modify, out handle))
				return false;

			using (handle)
				return handle.Set();
		}
	}
}
