/*
 * Checks that a data set is non-null and that its first table has a row; later tables are never
 * examined.
 */
using System.Data;

namespace IXTADOR.Common.Common.Utils
{
    public static class DataSetExtensions
    {
        #region Methods

        public static bool HasAtLeastOneRowInOneTable(this DataSet dataSet)
        {
            return dataSet != null && dataSet.Tables.Count != 0 && dataSet.Tables[0].Rows.Count > 0;
        }

        #endregion
    }
}
