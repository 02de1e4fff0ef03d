using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LANRITOR.Sdk.Presentation.Charting
{
    /// <summary>
    /// Represents a barchart Service Center content control.
    /// </summary>
    public sealed class BarChart : IContentLayout
    {

        private List<IChartSeries> seriesCollection;
        private string xAxisLabel;
        private string yAxisLabel;

        /// <summary>The title of the chart.</summary>
        public string Title { get; set; }

        /// <summary>The name of the x-axis.</summary>
        public string XAxisLabel { get { return xAxisLabel; } }

        /// <summary>Format of x-axis.  Formatted with .ToString(...) call.</summary>
        public string XAxisLabelFormatString { get; set; }

        /// <summary>Format of y-axis.  Formatted with .ToString(...) call.</summary>
        public string YAxisLabelFormatString { get; set; }

        /// <summary>The name of the y-axis.</summary>
        public string YAxisLabel { get { return yAxisLabel; } }

        /// <summary>A composite format with "{N}" placeholders for labels in the bars.</summary>
        public string TooltipFormat { get; set; }

        /// <summary>The orientation of the chart series.</summary>
        public ChartSeriesOrientation ChartOrientation { get; set; }

        /// <summary>Whether or not multiple bars should be stacked end-to-end or (side-by-side).</summary>
        public bool IsStacked { get; set; }

        /// <summary>The maximum value on the y axis.</summary>
        public Double? MaxYValue { get; set; }

        /// <summary> The minimum value on the y axis.</summary>
        public Double? MinYValue { get; set; }

        /// <summary>A readonly collection of the chart series.</summary>
        public ReadOnlyCollection<IChartSeries> SeriesCollection
        {
            get { return seriesCollection.AsReadOnly(); }
        }

        /// <summary>
        /// Constructs a new barchart Service Center content control.
        /// </summary>
        /// <param name="xAxisLabel">The name of the x axis.</param>
        /// <param name="yAxisLabel">The name of the y axis.</param>
        public BarChart(string xAxisLabel, string yAxisLabel) 
            : this(null, xAxisLabel, yAxisLabel, null, null, null, false, ChartSeriesOrientation.Vertical, null, null)
        {

        }

        /// <summary>
        /// Constructs a new barchart Service Center content control.
        /// </summary>
        /// <param name="title">The title of the chart.</param>
        /// <param name="xAxisLabel">The name of the x axis.</param>
        /// <param name="yAxisLabel">The name of the y axis.</param>
        /// <param name="xAxisLabelFormatString">A format string describing how to format the x-axis values.</param>
        /// <param name="yAxisLabelFormatString">A format string describing how to format the y-axis values.</param>
        /// <param name="tooltipFormat">A tooltip format string describing how to format the values displayed in popups when hovering over the series.</param>
        /// <param name="isStacked">True if the chart is stacked, i.e., bars should be drawn "end-to-end" (as opposed to drawn side-by-side)</param>
        /// <param name="orientation">The orientation of the individual series bars (i.e., vertical or horizontal).</param>
        /// <param name="maxYValue">Optional Y axis max value.  If no value is set, then an algorithm is used to determine the max.</param>
        /// <param name="minYValue">Optional Y axis min value.  If no value is set, then an algorithm is used to determine the min.</param>
        public BarChart(string title, string xAxisLabel, string yAxisLabel, string xAxisLabelFormatString, string yAxisLabelFormatString, string tooltipFormat, bool isStacked, ChartSeriesOrientation orientation, Double? maxYValue, Double? minYValue)
        {
            this.Title = title;
            this.seriesCollection = new List<IChartSeries>();
            this.xAxisLabel = xAxisLabel;
            this.yAxisLabel = yAxisLabel;
            this.IsStacked = isStacked;
            this.XAxisLabelFormatString = xAxisLabelFormatString;
            this.YAxisLabelFormatString = yAxisLabelFormatString;
            this.TooltipFormat = tooltipFormat;
            this.ChartOrientation = orientation;
            this.MaxYValue = maxYValue;
            this.MinYValue = minYValue;
        }


        /// <summary>
        /// Adds a data series to the bar chart.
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

    }
}
