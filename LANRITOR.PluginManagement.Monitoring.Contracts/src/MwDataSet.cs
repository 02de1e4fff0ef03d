/*
 * Is a serializable wrapper carrying a System.Data DataSet as a query result.
 */
using System;
using System.Data;

namespace LANRITOR.PluginManagement.Monitoring.Contracts
{
    [Serializable]
    public class MwDataSet
    {
        public DataSet DataSet { get; set; }
    }
}
