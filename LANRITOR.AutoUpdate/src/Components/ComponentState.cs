/*
 * Marks whether a component is deleted or active; because Deleted is zero, it is the default of an
 * unset field.
 */
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate.Components
{
    /// <summary>
    /// Component's availability state
    /// </summary>
    [DataContract]
    public enum ComponentState
    {
        [EnumMember] Deleted = 0,
        [EnumMember] Active = 1
    }
}
