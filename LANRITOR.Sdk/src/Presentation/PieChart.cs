using System;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Presentation
{
    [Serializable]
    public sealed class PieChart : IContentLayout
    {
        internal List<IChartDataPoint> Slices { get; set; }

        public PieChart()
        {
            Slices = new List<IChartDataPoint>();
        }
        /// <summary>
        /// Adds a ChartDataPoint to the Pie.
        /// </summary>
        /// <param name="slice">A pie slice.</param>
        /// <remarks>
        /// A data point located on the end of the collection.
        /// </remarks>  
        public void AddSlice(IChartDataPoint slice)
        {
            Slices.Add(slice);
        }

        internal override void SubclassLock()
        {
            throw new NotImplementedException();
        }
    }
}
