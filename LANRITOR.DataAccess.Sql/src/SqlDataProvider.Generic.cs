using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace LANRITOR.DataAccess.Sql
{
    /// <summary>
    /// Reads rows into T objects. Rows that belong to one object are merged into it: a row starts
    /// a new object when ShouldCloseRecord says so, otherwise FillObject adds it to the current
    /// one. With the default overrides every row is its own object.
    /// </summary>
    public abstract class SqlDataProvider<T> : SqlDataProvider
    {
        public SqlDataProvider() : base() { }
        public SqlDataProvider(SqlConnection connection) : base(connection) { }
        public SqlDataProvider(SqlTransaction transaction) : base(transaction) { }
        public SqlDataProvider(string connectionString) : base(connectionString) { }

        protected abstract T CreateObject(SqlDataReader dataReader);

        /// <summary>
        /// Every object in the result, in reader order; an empty list when there are no rows.
        /// </summary>
        protected virtual List<T> ReadMany(CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            List<T> items = new List<T>();
            using (SqlDataReader dataReader = ExecuteReader(type, sqlStr, dataParameters))
            {
                if (dataReader.Read())
                {
                    T currentItem = CreateObject(dataReader);
                    items.Add(currentItem);
                    while (dataReader.Read())
                    {
                        if (ShouldCloseRecord(currentItem, dataReader))
                        {
                            currentItem = CreateObject(dataReader);
                            items.Add(currentItem);
                        }
                        else
                        {
                            FillObject(currentItem, dataReader);
                        }
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// The first object only, with the rows merged into it; default(T) when there are no rows.
        /// </summary>
        protected virtual T ReadOne(CommandType type, string sqlStr, params SqlParameter[] dataParameters)
        {
            T item = default(T);
            using (SqlDataReader dataReader = ExecuteReader(type, sqlStr, dataParameters))
            {
                if (dataReader.Read())
                {
                    item = CreateObject(dataReader);
                    while (dataReader.Read() && !ShouldCloseRecord(item, dataReader))
                    {
                        FillObject(item, dataReader);
                    }
                }
            }
            return item;
        }

        protected virtual bool ShouldCloseRecord(T createdObject, SqlDataReader dataReader)
        {
            return true;
        }

        protected virtual void FillObject(T createdObject, SqlDataReader dataReader)
        {
        }
    }
}
