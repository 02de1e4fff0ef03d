using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANRITOR.Sdk.Presentation
{
    [Obsolete("Use LANRITOR.Sdk.Presentation.Charting.LineChart")]
    public sealed class LineChart : IContentLayout
    {
        private List<IChartSeries> _seriesCollection;
        private List<string> _xAxisDataLabels;
        private string _xAxisLabel;
        private string _yAxisLabel;

        /// <summary>
        /// Gets or sets the orientation of the series(charts)
        /// </summary>
        public ChartSeriesOrientation ChartOrientation { get; set; }

        /// <summary>
        /// Gets a list of X axis labels.
        /// </summary>
        public List<string> XAxisLabels { get { return _xAxisDataLabels; } }

        /// <summary>
        /// gets or sets whether to display the data labels
        /// </summary>
        public bool ShowDataLabels { get; set; }

        /// <summary>
        /// Gets the x axis label text.
        /// </summary>
        public string XAxisLabel
        {
            get { return _xAxisLabel; }
        }

        /// <summary>
        /// Gets the y axis label text.
        /// </summary>
        public string YAxisLabel
        {
            get { return _yAxisLabel; }
        }

        public ReadOnlyCollection<IChartSeries> SeriesCollection { get { return _seriesCollection.AsReadOnly(); } }

        public LineChart(string xAxisLabel, string yAxisLabel)
        {
            _seriesCollection = new List<IChartSeries>();
            _xAxisDataLabels = new List<string>();
            _xAxisLabel = xAxisLabel;
            _yAxisLabel = yAxisLabel;
            ShowDataLabels = false;
            ChartOrientation = ChartSeriesOrientation.Vertical;
        }

        public void AddSeries(IChartSeries series)
        {
            _seriesCollection.Add(series);
        }

        internal override void SubclassLock()
        {
            throw new NotImplementedException();
        }
    }
}
