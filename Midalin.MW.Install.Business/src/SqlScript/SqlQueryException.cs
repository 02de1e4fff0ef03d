using System;
using System.Runtime.Serialization;
using System.Xml.Schema;

namespace Midalin.MW.Install.Business.SqlScript
{
    /// <summary>
    /// Exception occurs when executing sql command
    /// which is defined in sql script xml.
    /// </summary>
    [Serializable]
    public class SqlQueryException : ApplicationException
    {
        /// <summary>
        /// Private so callers cannot create this exception without a query.
        /// </summary>
        private SqlQueryException()
            : base()
        {
        }

        private SqlQueryException(string errorMessage)
            : base()
        {
        }

        /// <summary>
        /// The query's Info becomes the message; a null query throws NullReferenceException before
        /// the base constructor runs.
        /// </summary>
        public SqlQueryException(SqlQuery qry, Exception inr)
            : base(qry.Info, inr)
        {

        }

        /// <summary>
        /// Required by [Serializable] so the exception can be rebuilt when deserialized, keeping
        /// message and inner exception intact.
        /// </summary>
        protected SqlQueryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
