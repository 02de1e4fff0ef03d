using System;
using System.Collections.Generic;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// A WQL query, with the namespace it runs in (root\cimv2 when none is given), an optional
    /// record limit and time limit, and columns to leave out of the result.
    /// </summary>
    public class WmiQuery
    {
        public string Query { get; set; }
        public string WmiNamespace { get; set; }
        public int? MaxRecords { get; set; }
        public TimeSpan? Timeout { get; set; }
        public List<string> ExcludedColumns { get; private set; }

        public WmiQuery(string query)
        {
            Query = query;
            ExcludedColumns = new List<string>();
        }

        public WmiQuery(string wmiNamespace, string query)
            : this(query)
        {
            WmiNamespace = wmiNamespace;
        }

        public bool HasExcludedColumns()
        {
            return ExcludedColumns.Count > 0;
        }

        public bool ShouldExcludeColumn(string columnName)
        {
            return ExcludedColumns.Exists(c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
