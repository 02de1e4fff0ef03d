using System;

namespace LANRITOR.Sdk.Presentation.Navigation
{
    /// <summary>
    /// Represents a link to a Grid in Service Center.
    /// </summary>
    [Serializable]
    [Obsolete("Use PageLink class")]
    public sealed class GridPageLink : MWLink
    {
        #region Private Attributes
        
        private string _gridName;
        private string _filter;
        private int _count;

        #endregion

        #region Public Attributes

        /// <summary>
        /// Gets the name of the grid for this Grid Page Link.
        /// </summary>
        public string GridName
        {
            get { return _gridName; }
        }

        /// <summary>
        /// Gets the filter for this Grid Page Link.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }

        /// <summary>
        /// Gets the count for this Grid Page Link.
        /// </summary>
        public int Count
        {
            get { return _count; }
        }
        
        #endregion

        /// <summary>
        /// Constructs a new MWLink MWLink objects to Service Center grid pages.
        /// </summary>
        /// <param name="count">The number of rows for the link to say it returns.
        /// This number has no affect on the number of rows actually displayed.
        /// It is only used for display on the link.</param>
        /// <param name="gridName">Name of the Service Center Grid to use.</param>
        /// <param name="filter">Filter to apply when generating a Service Center
        /// grid page.</param>
        [Obsolete("Use PageLink class", true)]
        public GridPageLink(int count, string gridName, string filter)
        {
            if (string.IsNullOrEmpty(gridName))
            {
                throw new ArgumentNullException("gridName");
            }

            this._count = count;
            this._gridName = gridName;
            this._filter = filter;
        }
    }
}
