using System.Runtime.Serialization;

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>A registry key (or a hive, or the root "Computer") as the registry editor shows it.</summary>
    [DataContract]
    public class RegKey
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Path { get; set; }
        [DataMember] public bool CanDelete { get; set; }
        [DataMember] public bool CanCopyName { get; set; }
        [DataMember] public bool CanCreateChild { get; set; }
        [DataMember] public bool CanRename { get; set; }
    }

    /// <summary>A registry value with its data; the unnamed value is the key's default.</summary>
    [DataContract]
    public class RegValue
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public RegValueType Type { get; set; }
        [DataMember] public object Data { get; set; }
        [DataMember] public bool CanRename { get; set; }
        [DataMember] public bool IsDefault { get; set; }
    }

    /// <summary>One page of the registry editor's search results (paths with their kind).</summary>
    [DataContract]
    public class FindResults
    {
        [DataMember] public int PageNumber { get; set; }
        [DataMember] public int PageSize { get; set; }
        [DataMember] public int TotalCount { get; set; }
        [DataMember] public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, RegObjectType>> Results { get; set; }
    }
}
