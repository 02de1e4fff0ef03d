using System;

namespace Midalin.MW.OM.DataAccess
{
    /// <summary>
    /// A query run through SqlHelperGeneric failed in the database engine; InnerException is the
    /// engine's own exception and the message carries the query's Info.
    /// </summary>
    public class SqlHelperException : ApplicationException
    {
        public SqlHelperException(string message, Exception innerException) : base(message, innerException) { }
    }
}
