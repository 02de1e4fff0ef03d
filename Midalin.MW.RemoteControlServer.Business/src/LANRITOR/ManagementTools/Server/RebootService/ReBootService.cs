/*
 * Exposes shutdown, reboot and safe-boot operations as a service. Each method forwards to the
 * static RebootManager.RebootManager and reports what happened. Shutdown, SetSafeMode and
 * UnsetSafeMode store the manager's boolean in Succeeded on a new RebootManagementResult and catch
 * exceptions into that same result. GetSafeMode returns the manager's value directly. IsOnline
 * only logs at debug level and returns true, so a completed call shows that the service answered
 * and the permission demand passed. No method depends on another or on shared state, so calls can
 * come in any order.
 */
using System;
using System.ServiceModel;
using RebootManager = LANRITOR.ManagementTools.Server.Services.RebootManager;
using System.Reflection;
using LANRITOR.ManagementTools.Server.ServiceInterfaces;
using log4net;
using LANRITOR.ManagementTools.Server.Common;

namespace LANRITOR.ManagementTools.Server.RebootService
{
	/// <summary>
	/// Calls may run concurrently. This class keeps no instance state, so it needs no locking.
	/// </summary>
	[ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
	public class ReBootService : IReBootService
	{
		#region Fields

		/// <summary>
		/// Shared by every instance. Each method checks IsDebugEnabled before logging its own name,
		/// so the format call is skipped when debug logging is off.
		/// </summary>
		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion Fields

		#region IReBootService Members

		/// <summary>
		/// Each operation demands the current user principal permission before running.
		/// </summary>
		[CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
		public bool IsOnline()
		{
			if (logger.IsDebugEnabled) { logger.DebugFormat("IsOnline"); }
			return true;
		}

		[CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
		public RebootManagementResult Shutdown(string shutdownMessage, uint timeout, bool forceAppsClosed, bool rebootAfterShutdown, ShutdownReason reason)
		{
			if (logger.IsDebugEnabled) { logger.DebugFormat("Shutdown"); }
			RebootManagementResult rebootResult = new RebootManagementResult();
			try
			{
				// Failures are returned inside the result, not thrown, so callers always receive a
				// RebootManagementResult.
				rebootResult.Succeeded = RebootManager.RebootManager.Shutdown(shutdownMessage, timeout, forceAppsClosed, rebootAfterShutdown, reason);
			}
			catch (ReBootManagementFault ex)
			{
				// This catch must stay before the general one. It keeps the fault's ErrorName as
				// the message and its full text, instead of going through SetError like other
				// exceptions.
				rebootResult.Succeeded = false;
				rebootResult.ErrorMessage = ex.ErrorName;
				rebootResult.EntireExeption = ex.ToString();
			}
			catch (Exception ex)
			{
				rebootResult.Succeeded = false;
				rebootResult.SetError(ex.Message, ex);
			}
			return rebootResult;
		}

		[CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
		public SafeBootOption GetSafeMode()
		{
			if (logger.IsDebugEnabled) { logger.DebugFormat("GetSafeMode"); }
			// Not wrapped in a try. Exceptions reach the client as faults, with details because
			// IncludeExceptionDetailInFaults is set.
			return RebootManager.RebootManager.GetSafeMode();
		}

		[CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
		public RebootManagementResult SetSafeMode(SafeBootOption mode)
		{
			if (logger.IsDebugEnabled) { logger.DebugFormat("SetSafeMode"); }
			RebootManagementResult rebootResult = new RebootManagementResult();
			try
			{
				// Follows the same pattern as Shutdown, except that any exception goes through
				// SetError with its message as the error name.
				rebootResult.Succeeded = RebootManager.RebootManager.SetSafeMode(mode);
			}
			catch (Exception ex)
			{
				rebootResult.Succeeded = false;
				rebootResult.SetError(ex.Message, ex);
			}
			return rebootResult;
		}

		[CurrentUserPrincipalPermission(System.Security.Permissions.SecurityAction.Demand)]
		public RebootManagementResult UnsetSafeMode()
		{
			if (logger.IsDebugEnabled) { logger.DebugFormat("UnsetSafeMode"); }
			RebootManagementResult rebootResult = new RebootManagementResult();
			try
			{
				rebootResult.Succeeded = RebootManager.RebootManager.UnsetSafeMode();
			}
			catch (Exception ex)
			{
				rebootResult.Succeeded = false;
				rebootResult.SetError(ex.Message, ex);
			}
			return rebootResult;
		}

		#endregion IReBootService Members
	}
}
