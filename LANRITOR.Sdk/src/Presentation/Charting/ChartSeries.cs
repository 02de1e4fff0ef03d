using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace LANRITOR.Sdk.Presentation.Charting
{
    /// <summary>
    /// Represents a data series to be rendered in a chart.
    /// </summary>
    /// <typeparam name="T">The datatype of the X axis.</typeparam>
    public sealed class ChartSeries<T> : IChartSeries
    {

        private List<ChartDataPoint<T>> dataPoints;
        private string label;

        /// <summary>The title or label of the series.</summary>
        public string Label { get { return label; } }

        /// <summary>The color of the data series.</summary>
        public Color Color { get; set; }

        /// <summary>The collection of data points in the series, sorted by the order they were added. </summary>
        public ReadOnlyCollection<ChartDataPoint<T>> DataPoints
        {
            get { return this.dataPoints.AsReadOnly(); }
        }


        /// <summary>
        /// Constructs a new ChartSeries instance.
        /// </summary>
        /// <param name="label">The name of the series.</param>
        public ChartSeries(string label)
        {
            this.label = label;
            dataPoints = new List<ChartDataPoint<T>>();
        }


        /// <summary>
        /// Adds a new data point to the series.
        /// </summary>
        /// <param name="datapoint">The datapoint to add.</param>
        public void AddDataPoint(ChartDataPoint<T> datapoint)
        {
            this.dataPoints.Add(datapoint);
        }

    }
}
