using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANRITOR.Sdk.Presentation
{
    /// <summary>
    /// Represent a simple grid rendered in the form of rows with columns.
    /// </summary>
    /// <remarks>
    /// A grid is only capable of presenting a single data type.
    /// </remarks>
    public sealed class Grid : IGridLayout
    {
        public const int MaximumColumns = 10;
        public const int MaximumDisplayRows = 10000;

        List<IColumnDefinition> _columns;

        /// <summary>
        /// Determine whether a UI control to filter by each column is always available.
        /// </summary>
        public bool AllowFilteringByColumn { get; set; }

        /// <summary>
        /// Gets a read-only list of columns that make up this grid.
        /// </summary>
        public ReadOnlyCollection<IColumnDefinition> Columns { get { return _columns.AsReadOnly(); } }

        /// <summary>
        /// Gets or sets the rows of the grid.
        /// </summary>
        public List<GridRow> Rows { get; set; }

        /// <summary>
        /// Initializes a new instance of the Grid class with no columns.
        /// </summary>
        public Grid()
        {
            this._columns = new List<IColumnDefinition>();
            this.AllowFilteringByColumn = false;
            Rows = new List<GridRow>();
        }

        /// <summary>
        /// Add a column to this grid
        /// </summary>
        public void AddColumn(IColumnDefinition column)
        {
            if (_columns.Count < MaximumColumns)
                _columns.Add(column);
            else
                throw new ArgumentOutOfRangeException("column", "Maximum size " + MaximumColumns + " has been reached.");
        }

        internal override void SubclassLock()
        {
            throw new NotImplementedException();
        }
    }
}
