using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANRITOR.Sdk.Presentation
{
    /// <summary>
    /// Represent a simple chart rendered in the form of rows.
    /// </summary>
    [Obsolete("Use LANRITOR.Sdk.Presentation.Charting.BarChart")]
    public sealed class BarChart : IContentLayout
    {
        private List<IChartSeries> _seriesCollection;
        private List<string> _xAxisDataLabels;
        private string _xAxisLabel;
        private string _yAxisLabel;
        private bool _isStacked;

        /// <summary>
        /// Gets or sets the orientation of the series(charts)
        /// </summary>
        public ChartSeriesOrientation ChartOrientation { get; set; }

        /// <summary>
        /// Gets a list of X axis data labels (categories).
        /// </summary>
        public List<string> XAxisDataLabels { get { return _xAxisDataLabels; } }

        /// <summary>
        /// Gets whether this is a stacked bar chart.
        /// </summary>
        public bool IsStacked { get { return _isStacked; } }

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

        /// <summary>
        /// Gets a read-only list of BarChartSeries objects.
        /// </summary>
        public ReadOnlyCollection<IChartSeries> SeriesCollection { get { return _seriesCollection.AsReadOnly(); } }

        /// <summary>
        /// Initializes a new instance of the BarChart class with the specified axis labels
        /// </summary>
        public BarChart(string xAxisLabel, string yAxisLabel)
        {
            _seriesCollection = new List<IChartSeries>();
            _xAxisDataLabels = new List<string>();
            _xAxisLabel = xAxisLabel;
            _yAxisLabel = yAxisLabel;
            _isStacked = false;
            ShowDataLabels = false;
            ChartOrientation = ChartSeriesOrientation.Vertical;
        }

        /// <summary>
        /// Initializes a new instance of the BarChart class with the specified axis labels and stacking
        /// </summary>
        public BarChart(string xAxisLabel, string yAxisLabel, bool isStacked)
        {
            _seriesCollection = new List<IChartSeries>();
            _xAxisDataLabels = new List<string>();
            _xAxisLabel = xAxisLabel;
            _yAxisLabel = yAxisLabel;
            _isStacked = isStacked;
            ShowDataLabels = false;
            ChartOrientation = ChartSeriesOrientation.Vertical;
        }

        /// <summary>
        /// Add a series object to the bar chart.
        /// </summary>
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
