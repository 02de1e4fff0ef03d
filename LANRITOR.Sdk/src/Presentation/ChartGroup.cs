using System;
using LANRITOR.Sdk.Input;
using System.Collections.Generic;

namespace LANRITOR.Sdk.Presentation {
	/// <summary>
	/// Used to create a collection of charts - typically chart layouts grouped on a page
	/// (Note: chart layouts may also be included in a report group)
	/// </summary>
	public class ChartGroup: IChartLayout {
		/// <summary>
		/// maximum charts
		/// </summary>
		public const int MaximumCharts = 4;

		/// <summary>
		/// The chart group name.
		/// </summary>
		private string chartGroupName;

		/// <summary>
		/// The charts contained in this group
		/// </summary>
		private List<IContentLayout> charts;

		/// <summary>
		/// the following properties define the parameter to be displayed in the parameter GUI which is shared for rhe entire report group.
		/// </summary>
		private InputFieldDefinitionGroup filterParameters;

		/// <summary>
		/// Gets the name of the chart group.
		/// </summary>
		/// <value>The name of the chart group.</value>
		public string ChartGroupName {
			get { return chartGroupName; }
		}

		/// <summary>
		/// Gets the charts.
		/// </summary>
		/// <value>The charts.</value>
		public List<IContentLayout> Charts {
			// Returns the live list, not a copy, so items added through it skip the limit check in
			// AddChart.
			get { return charts; }
		}

		/// <summary>
		/// Define the parameters to tbe shared across the chart group to be used in the Parameter GUI
		/// </summary>
		/// <value>The filter parameters.</value>
		public InputFieldDefinitionGroup FilterParameters {
			get { return filterParameters; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartGroup"/> class.
		/// </summary>
		/// <param name="chartGroupName">Name of the chart group.</param>
		public ChartGroup (string chartGroupName) : this (chartGroupName, null) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartGroup"/> class.
		/// </summary>
		/// <param name="chartGroupName">Name of the chart group.</param>
		/// <param name="filterParameters">The filter parameters.</param>
		public ChartGroup (string chartGroupName, InputFieldDefinitionGroup filterParameters) {
			this.chartGroupName = chartGroupName;
			// Null when the single-argument constructor is used, so readers of FilterParameters
			// must allow for a group without shared filters.
			this.filterParameters = filterParameters;
			// Created here so the list is never null and every group starts with zero charts.
			charts = new List<IContentLayout>();
		}
		#region Methods

		/// <summary>
		/// Adds the chart.
		/// </summary>
		/// <param name="chart">The chart.</param>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		public void AddChart (IContentLayout chart) {
			// Only four charts fit; the fifth call throws and leaves the list unchanged. A null
			// chart is not rejected and still takes a slot.
			if (charts.Count < MaximumCharts)
				charts.Add(chart);
			else
				throw new ArgumentOutOfRangeException("chart", "Maximum size " + MaximumCharts + " has been reached.");
		}

		#endregion
	}
}
