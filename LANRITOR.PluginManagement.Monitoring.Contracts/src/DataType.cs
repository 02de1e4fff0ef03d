/*
 * Lists the value types a custom object property can declare, and the explicit numbers fix each
 * member's integer value.
 */
using System;

namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    public enum DataType
    {
        Bool = 0,
        Byte = 1,
        DateTime = 2,
        Float = 3,
        Guid = 4,
        Int = 5,
        String = 6,
        Long = 7,
    }
}
