namespace LANRITOR.DataAccess.Sql
{
    /// <summary>
    /// A paged query: the select, from and where parts, the sort, the page wanted (1-based) and
    /// its size, and the most rows read before paging.
    /// </summary>
    public class Query
    {
        public int CurrentPageNumber { get; set; } = 1;
        public int PageSize { get; set; }
        public string SortExpression { get; set; }
        public int MaxResultSetSize { get; set; }
        public string SelectClause { get; set; }
        public string FromClause { get; set; }
        public string WhereClause { get; set; }
    }
}
