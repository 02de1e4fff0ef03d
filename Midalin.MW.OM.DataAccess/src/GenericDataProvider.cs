/*
 * Base class for typed readers that can turn a result set into a list of T or a single T.
 * Subclasses supply CreateObject to build an item from the current row. They may also override
 * ShouldCloseRecord and FillObject so that several consecutive rows fold into one item, as with a
 * parent row joined to its child rows. Every query goes through SqlHelperGeneric, and the reader
 * is disposed once the rows are consumed.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Midalin.MW.OM.DataAccess;

namespace Midalin.MW.OM.DataAccess
{
    public abstract class GenericDataProvider<T>
    {
        #region Protected members

        protected virtual IDataReader ExecuteReader(CommandType type, string sqlStr, params DbParameter[] dataParameters)
        {
            return SqlHelperGeneric.ExecuteReader(new ParameterizedQuery(sqlStr, dataParameters));
        }

        protected virtual int ExecuteNonQuery(CommandType type, string sqlStr, params DbParameter[] dataParameters)
        {
            return SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStr, dataParameters), -1);
        }

        /// <summary>
        /// Same as the overload above but passes the caller's timeout, where that overload always
        /// passes -1.
        /// </summary>
        protected virtual int ExecuteNonQuery(CommandType type, string sqlStr, int timeoutInSeconds, params DbParameter[] dataParameters)
        {
            return SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(sqlStr, dataParameters), timeoutInSeconds);
        }

        protected virtual object ExecuteScalar(CommandType type, string sqlStr, params DbParameter[] dataParameters)
        {
            return SqlHelperGeneric.ExecuteScalar(new ParameterizedQuery(sqlStr, dataParameters));
        }
        /// <summary>
        /// Called only when the reader is positioned on a row, the first row of a new item.
        /// </summary>
        protected abstract T CreateObject(System.Data.IDataReader dataReader);
        /// <summary>
        /// Rows from the reader become items in order. With the default ShouldCloseRecord every row
        /// becomes its own item. If an override returns false while the key stays the same, rows A,
        /// A, B give two items, and the second A row goes to FillObject. An empty result gives an
        /// empty list.
        /// </summary>
        protected virtual List<T> ReadMany(CommandType type, string sqlStr, params DbParameter[] dataParameters)
        {
            List<T> items = new List<T>();

            using (IDataReader dataReader = ExecuteReader(type, sqlStr, dataParameters))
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
        /// Builds the first item and folds in later rows until ShouldCloseRecord returns true, then
        /// stops reading; an empty result returns default(T), which is null for reference types.
        /// </summary>
        protected virtual T ReadOne(CommandType type, string sqlStr, params DbParameter[] dataParameters)
        {
            T item = default(T);
            using (IDataReader dataReader = ExecuteReader(type, sqlStr, dataParameters))
            {
                if (dataReader.Read())
                {
                    item = CreateObject(dataReader);

                    while (dataReader.Read())
                    {
                        if (ShouldCloseRecord(item, dataReader))
                            break;
                        FillObject(item, dataReader);
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// If many child attributes are found in the resulset, how do we know when to close the record and start filling in the next one?
        /// The purpose of this method is to use raw SQLs and support ReadMany.
        /// </summary>
        protected virtual bool ShouldCloseRecord(T createdObject, IDataReader dataReader)
        {
            // Returning true makes each row a separate item, so ReadOne with this default reads
            // only the first row.
            return true;
        }

        /// <summary>
        /// The default does nothing; an override must merge the current row into the item already
        /// built.
        /// </summary>
        protected virtual void FillObject(T createdObject, IDataReader dataReader)
        {
        }

        #endregion
    }
}
