using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LANRITOR.Sdk.Presentation.Charting
{
    /// <summary>
    /// Represents a line chart Service Center content control.
    /// </summary>
    public sealed class LineChart : IContentLayout
    {

        private List<IChartSeries> seriesCollection;
        private List<KeyValuePair<String, double>> thresholds;
        private string xAxisLabel;
        private string yAxisLabel;

        /// <summary>The title of the line chart.</summary>
        public string Title { get; set; }

        /// <summary>The name of the line chart's x-axis.</summary>
        public string XAxisLabel { get { return xAxisLabel; } }

        /// <summary>Format of x-axis.  Formatted with .ToString(...) call.</summary>
        public string XAxisLabelFormatString { get; set; }

        /// <summary>Format of y-axis.  Formatted with .ToString(...) call.</summary>
        public string YAxisLabelFormatString { get; set; }

        /// <summary>The name of the line chart's y-axis.</summary>
        public string YAxisLabel { get { return yAxisLabel; } }

        /// <summary>A composite format with "{N}" placeholders for labels in the output.</summary>
        public string TooltipFormat { get; set; }

        /// <summary>A collection of labeled thresholds displayed as a line across the chart.  Order is kept constant.</summary>
        public ReadOnlyCollection<KeyValuePair<string, double>> Thresholds
        {
            get { return this.thresholds.AsReadOnly(); }
        }

        /// <summary>The time frame of the x-axis.  I.e., From X time to Y time.  This time span to will be split into increments depending on the CategoryTimeSpan.</summary>
        public TimeSpan? XAxisTimeRange { get; set; }

        /// <summary>Optional value for Y axis maximum value.  If this value is NULL, then algorithm is used to figure out max value.</summary>
        public Double? MaxYValue { get; set; }

        /// <summary>Optional value for Y axis minimum value.  If this value is NULL, then algorithm is used to figure out min value.</summary>
        public Double? MinYValue { get; set; }

        /// <summary>A read-only list of the chart series in this chart.</summary>
        public ReadOnlyCollection<IChartSeries> SeriesCollection
        {
            get { return seriesCollection.AsReadOnly(); }
        }


        /// <summary>
        /// Constructs a new line chart Service Center content control.
        /// </summary>
        /// <param name="xAxisLabel">The name of the x axis.</param>
        /// <param name="yAxisLabel">The name of the y axis.</param>
        public LineChart(string xAxisLabel, string yAxisLabel) : this(null, xAxisLabel, yAxisLabel, null, null, null, null, null, null)
        {
        }


        /// <summary>
        /// Constructs a new line chart Service Center content control.
        /// </summary>
        /// <param name="title">The title of the chart.</param>
        /// <param name="xAxisLabel">The name of the x axis.</param>
        /// <param name="yAxisLabel">The name of the y axis.</param>
        /// <param name="xAxisLabelFormatString">A format string describing how to format the x-axis values.</param>
        /// <param name="yAxisLabelFormatString">A format string describing how to format the y-axis values.</param>
        /// <param name="tooltipFormat">A tooltip format string describing how to format the values displayed in popups when hovering over points on lines.</param>
        /// <param name="xAxisTimeRange">The time frame of the x-axis.  I.e., From X time to Y time.  This time span to will be split into increments depending on the CategoryTimeSpan.</param>
        /// <param name="maxYValue">Optional Y axis max value.  If no value is set, then an algorithm is used to determine the max.</param>
        /// <param name="minYValue">Optional Y axis min value.  If no value is set, then an algorithm is used to determine the min.</param>
        public LineChart(string title, string xAxisLabel, string yAxisLabel, string xAxisLabelFormatString, string yAxisLabelFormatString, string tooltipFormat, TimeSpan? xAxisTimeRange, Double? minYValue, Double? maxYValue)
        {
            this.Title = title;
            this.seriesCollection = new List<IChartSeries>();
            this.thresholds = new List<KeyValuePair<string, double>>();
            this.xAxisLabel = xAxisLabel;
            this.yAxisLabel = yAxisLabel;
            this.XAxisLabelFormatString = xAxisLabelFormatString;
            this.YAxisLabelFormatString = yAxisLabelFormatString;
            this.TooltipFormat = tooltipFormat;
            this.XAxisTimeRange = xAxisTimeRange;
            this.MinYValue = minYValue;
            this.MaxYValue = maxYValue;
        }


        /// <summary>
        /// Adds a data series to the line chart.
        /// </summary>
        /// <typeparam name="T">The data type of the X value for <paramref name="series"/>.</typeparam>
        /// <param name="series">The series to add.</param>
        public void AddSeries<T>(ChartSeries<T> series)
        {
            if (!series.DataPoints.Any())
            {
                throw new ArgumentException("Cannot add an empty series.", "series");
            }
            if (seriesCollection.Any())
            {
                var checkSeries = seriesCollection.First() as ChartSeries<T>;
                if (checkSeries == null || series.DataPoints.First().GetType() != checkSeries.DataPoints.First().GetType())
                {
                    throw new ArgumentException("Datapoint (X-value) type in new series does not match type of datapoints in existing series.", "series");
                }
            }

            seriesCollection.Add(series);
        }

        /// <summary>
        /// Adds a threshold to this chart.
        /// </summary>
        /// <param name="label">A textual label for this threshold.</param>
        /// <param name="threshold">The threshold value.</param>
        public void AddThreshold(String label, double threshold)
        {
            if (String.IsNullOrWhiteSpace(label))
            {
                throw new ArgumentException("A threshold must have a label.", "label");
            }
            this.thresholds.Add(new KeyValuePair<string, double>(label, threshold));
        }

    }
}
