using System;
using System.Data;

namespace LANRITOR.Communication.Commands
{
    /// <summary>
    /// Wraps a single DataSet as command data. It must be built with a DataSet, which is stored as
    /// given, including null.
    /// </summary>
    [Serializable]
    public class RunSQLData : CommandData
    {
        private DataSet dataSet;

        public DataSet DataSet
        {
            get { return dataSet; }
            set { dataSet = value; }
        }

        public RunSQLData(DataSet dataSet)
        {
            this.dataSet = dataSet;
        }
    }
}
