using System;
using System.Runtime.CompilerServices;
using System.ServiceModel.Description;

namespace LANRITOR.ManagementTools.Server.Common
{
    /// <summary>
    /// Sets the WS-Policy 1.5 version of the metadata exporter where the runtime has the setter
    /// (Mono's WCF has none; the metadata then keeps its default policy version).
    /// </summary>
    public static class MetadataPolicy
    {
        public static void UsePolicy15(ServiceMetadataBehavior behavior)
        {
            try
            {
                SetPolicy15(behavior);
            }
            catch (MissingMethodException)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetPolicy15(ServiceMetadataBehavior behavior)
        {
            behavior.MetadataExporter.PolicyVersion = PolicyVersion.Policy15;
        }
    }
}
