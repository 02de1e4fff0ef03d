using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// provides constants related to patch management
    /// </summary>
    public static class PatchConstants
    {
        /// <summary>
        /// Guid of the built-in All computers (or root group).
        /// </summary>
        public static Guid AllComputersGuid = new Guid("00000000-7381-4E17-9C41-000000000000");        
        /// <summary>
        /// Guid of the built-in Un-assigned computers group.
        /// </summary>
        public static Guid UnassignedComputersGuid = new Guid("00000000-9C41-4E17-7381-000000000000");        
    }
}
