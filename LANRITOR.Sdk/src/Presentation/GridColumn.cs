using System;

namespace LANRITOR.Sdk.Presentation
{
    /// <summary>
    /// Represent a grid column
    /// </summary>
    public sealed class GridColumn : IColumnDefinition
    {
        private ColumnType _type;
        private string _headerText;

        /// <summary>
        /// Gets or sets the date format string for a GridColumn of GridColumnType.Date.
        /// </summary>
        public string DateFormatString { get; set; }

        /// <summary>
        /// The data that this column contains.
        /// </summary>
        public ColumnType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the text that will be displayed in the HTML 'TH' portion.
        /// </summary>
        public string HeaderText
        {
            get { return _headerText; }
        }

        /// <summary>
        /// Gets or sets whether to allow the column to be sorted.
        /// </summary>
        public bool IsSortable { get; set; }
        /// <summary>
        /// Gets whether to allow filtering on the column.
        /// </summary>
        public bool AllowFiltering { get; set; }

        /// <summary>
        /// Initialize a new instance of the GridColumn class
        /// </summary>
        /// <param name="type">The type of data this column will contain.</param>
        /// <param name="headerText">The text for the HTML &lt;TH&gt; portion.</param>
        public GridColumn(ColumnType type, string headerText)
        {
            if (string.IsNullOrEmpty(headerText))
            {
                throw new ArgumentNullException("headerText");
            }

            _headerText = headerText;
            _type = type;
            this.IsSortable = false;
        }

        /// <summary>
        /// Initialize a new instance of the GridColumn class as a Composite column.
        /// </summary>
        /// <param name="headerText">The text for the HTML &lt;TH&gt; portion.</param>
        public GridColumn(string headerText)
            : this(ColumnType.Composite, headerText)
        {

        }

        internal override void SubclassLock()
        {
            throw new NotImplementedException();
        }
    }
}
