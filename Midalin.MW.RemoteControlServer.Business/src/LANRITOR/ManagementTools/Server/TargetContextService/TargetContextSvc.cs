/*
 * Answers a remote request for the target machine's OS version and 64-bit flag, and returns them
 * in an OperationResult so that any exception comes back as a recorded GeneralError instead of
 * escaping the call.
 */
using LANRITOR.ManagementTools.Server.Common;
using log4net;
using LANRITOR.ManagementTools.Entities;
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace LANRITOR.ManagementTools.Server.TargetContextService
{
	[ServiceBehavior(IncludeExceptionDetailInFaults = true)]
	public class TargetContextSvc : ITargetContext
	{
		public OperationResult GetTargetContext()
		{
			var or = new OperationResult();
			// The result starts out as succeeded, and the catch block is the only place an error
			// is recorded.
			or.Succeeded = true;

			try
			{
				var context = new TargetContext();
				context.OSVersionString = Environment.OSVersion.Version.ToString();
				context.Is64BitOS = Win32.Is64BitOperatingSystem();
				or.ReturnValue = context;
			}
			catch (Exception x)
			{
				or.SetError("GeneralError", x);
			}

			return or;
		}
	}
}
