using System;
using System.Drawing;

using LANRITOR.Sdk.Presentation.Navigation;

namespace LANRITOR.Sdk.Presentation.Charting
{
    /// <summary>
    /// Represents a data point for a chart.
    /// </summary>
    /// <typeparam name="T">The data type of the X value for this point.</typeparam>
    public sealed class ChartDataPoint<T>
    {

        private T xValue;
        private double yValue;

        /// <summary>The X value for this data point.</summary>
        public T XValue
        {
            get { return xValue; }
        }

        /// <summary>The Y value for this data point.</summary>
        public double YValue
        {
            get { return yValue; }
        }

        /// <summary>The color of the data point.</summary>
        public Color Color { get; set; }

        /// <summary>The link, if any, the datapoint should be associated with.</summary>
        public MWLink Link { get; set; }

        /// <summary>
        /// Constructs a new ChartDataPoint instance.
        /// </summary>
        /// <param name="yValue">The value on the Y axis for this data point.</param>
        /// <param name="xValue">The value on the X axis for this data point.</param>
        public ChartDataPoint(double yValue, T xValue) : this(yValue, xValue, null)
        {
        }


        /// <summary>
        /// Constructs a new ChartDataPoint instance.
        /// </summary>
        /// <param name="yValue">The value on the Y axis for this data point.</param>
        /// <param name="xValue">The value on the X axis for this data point.</param>
        /// <param name="link">An optional link to display with the data point (e.g., for drilldown).</param>
        public ChartDataPoint(double yValue, T xValue, MWLink link)
        {
            if (Double.IsInfinity(yValue) || Double.IsNaN(yValue))
            {
                throw new ArgumentOutOfRangeException("yValue", yValue, "cannot be infinity or NaN");
            }
            this.xValue = xValue;
            this.yValue = yValue;
            this.Link = link;
        }

    }

}
