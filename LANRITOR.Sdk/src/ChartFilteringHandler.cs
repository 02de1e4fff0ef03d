using LANRITOR.Sdk.Data.Context;
using LANRITOR.Sdk.Input;
using LANRITOR.Sdk.Presentation;
using System.Collections.Generic;

namespace LANRITOR.Sdk
{
    /// <summary>
    /// Represents an object that can define charts
    /// </summary>
    public class ChartFilteringHandler
    {
        /// <summary>
        /// Retrieve a set of charts from the provider
        /// </summary>
        /// <param name="context">model context</param>
        /// <param name="chartGroupName">chart group name</param>
        /// <param name="filterParameters">Filtering Parameters based on the requested input field definitions.</param>
        public virtual List<IContentLayout> FilterChartSection(IMultiSiteContext context, string chartGroupName, InputFieldResultGroup filterParameters)
        {
            return null;
        }

        /// <summary>
        /// Retrieve a set of charts from the provider
        /// </summary>
        /// <param name="context">model context</param>
        /// <param name="chartGroupName">chart group name</param>
        /// <param name="filterParameters">Filtering Parameters based on the requested input field definitions.</param>
        public virtual List<IContentLayout> FilterChartSection(ISiteContext context, string chartGroupName, InputFieldResultGroup filterParameters)
        {
            return null;
        }

        /// <summary>
        /// Retrieve a set of charts from the provider
        /// </summary>
        /// <param name="context">model context</param>
        /// <param name="chartGroupName">chart group name</param>
        /// <param name="filterParameters">Filtering Parameters based on the requested input field definitions.</param>
        public virtual List<IContentLayout> FilterChartSection(IDeviceContext context, string chartGroupName, InputFieldResultGroup filterParameters)
        {
            return null;
        }
    }
}
