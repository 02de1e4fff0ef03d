using System;

using LANRITOR.Sdk.Presentation.Navigation;

namespace LANRITOR.Sdk.Presentation
{
    public sealed class ChartDataPoint : IChartDataPoint
    {
        private string _label;
        private double _value;

        /// <summary>
        /// Gets the label for this data point.
        /// </summary>
        public string Label { get { return _label; } }

        /// <summary>
        /// Gets the value for this data point.
        /// </summary>
        public double Value { get { return _value; } }

        /// <summary>
        /// Gets or sets the optional color for the data point.
        /// </summary>
        public System.Drawing.Color Color { get; set; }

        public MWLink Link { get; set; }

        /// <summary>
        /// Initializes a new instance of the ChartDataPoint class.
        /// </summary>
        public ChartDataPoint(double value, string label)
        {
            if (double.IsInfinity(value) || double.IsNaN(value))
            {
                throw new ArgumentOutOfRangeException("value", value, "cannot be infinity or NaN");
            }

            this._label = label;
            this._value = value;
            this.Link = null;
        }

        public ChartDataPoint(double value, string label, MWLink link)
        {
            if (double.IsInfinity(value) || double.IsNaN(value))
            {
                throw new ArgumentOutOfRangeException("value", value, "cannot be infinity or NaN");
            }

            _label = label;
            _value = value;
            Link = link;
        }

        public ChartDataPoint(double value)
            :this(value, null, null)
        {
        }

        internal override void SubclassLock()
        {
            throw new NotImplementedException();
        }
    }
}
