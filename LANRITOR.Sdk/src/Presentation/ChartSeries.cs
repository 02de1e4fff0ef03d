using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANRITOR.Sdk.Presentation
{
    public sealed class ChartSeries : IChartSeries
    {
        string _label;
        List<IChartDataPoint> _dataPoints;

        /// <summary>
        /// Gets the label for this series.
        /// </summary>
        public string Label { get { return _label; } }

        /// <summary>
        /// Gets or sets the optional color for the series.
        /// </summary>
        public System.Drawing.Color Color { get; set; }

        /// <summary>
        /// Gets the read-only list of data points
        /// </summary>
        public ReadOnlyCollection<IChartDataPoint> DataPoints { get { return _dataPoints.AsReadOnly(); } }

        /// <summary>
        /// Initializes a new instance of the ChartSeries class.
        /// </summary>
        public ChartSeries(string label)
        {
            _label = label;
            _dataPoints = new List<IChartDataPoint>();
        }

        /// <summary>
        /// Add a data point to the end of the list of data points
        /// </summary>
        /// <param name="datapoint">The data point to add</param>
        public void AddDataPoint(IChartDataPoint datapoint)
        {
            this._dataPoints.Add(datapoint);
        }

        internal override void SubclassLock()
        {
            throw new NotImplementedException();
        }
    }
}
