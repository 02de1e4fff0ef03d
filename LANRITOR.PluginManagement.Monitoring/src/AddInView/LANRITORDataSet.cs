using System;
using System.Data;

namespace AddInView
{
    /// <summary>
    /// DataSet serialization.
    /// </summary>
    [Serializable]
    public class LANRITORDataSet
    {
        /// <summary>
        /// The inner dataset data.
        /// </summary>
        public DataSet DataSetData { get; set; }

        /// <summary>
        /// Empty default constructor, for serialization.
        /// </summary>
        public LANRITORDataSet()
        {
        }
    }
}
