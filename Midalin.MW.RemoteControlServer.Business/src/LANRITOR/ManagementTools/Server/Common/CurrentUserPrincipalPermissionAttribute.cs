using System;
using System.Security;
using System.Security.Permissions;
using System.Threading;

namespace LANRITOR.ManagementTools.Server.Common
{
    /// <summary>
    /// Demands that the calling thread runs for an authenticated user (the Windows caller of the
    /// tool service).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    [Serializable]
    public sealed class CurrentUserPrincipalPermissionAttribute : CodeAccessSecurityAttribute
    {
        public CurrentUserPrincipalPermissionAttribute(SecurityAction action) : base(action)
        {
        }

        public override IPermission CreatePermission()
        {
            return new PrincipalPermission(null, null, true);
        }
    }
}
