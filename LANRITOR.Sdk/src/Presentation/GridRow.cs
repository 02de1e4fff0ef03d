using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITOR.Sdk.Presentation
{
    [Serializable]
    public sealed class GridRow
    {
        public const int MaxColumns = 10;
        public const int MaxTextItemsPerCell = 10;

        private Dictionary<int, List<IDisplaytext>> _columnData;

        internal Dictionary<int, List<IDisplaytext>> ColumnData
        {
            get { return _columnData; }
        }

        public GridRow()
        {
            _columnData = new Dictionary<int, List<IDisplaytext>>();
        }

        /// <summary>
        /// Append the specifified IDisplayText items to the cell in the specifed column number.
        /// </summary>
        /// <param name="columnNumber">The column number.</param>
        /// <param name="items">The IDisplayText items to set to the cell.</param>
        /// <remarks>
        /// The SetCellContents() method is a more efficient way of setting the contents of a cell.
        /// </remarks>
        public void AppendToCellContents(int columnNumber, params IDisplaytext[] items)
        {
            if (columnNumber < 0 || columnNumber >= MaxColumns)
            {
                throw new ArgumentOutOfRangeException("columnNumber was not between 0 and " + MaxColumns);
            }

            if (!_columnData.ContainsKey(columnNumber))
            {
                _columnData[columnNumber] = new List<IDisplaytext>();
            }

            if (_columnData[columnNumber].Count + items.Count() > MaxTextItemsPerCell)
            {
                throw new ArgumentOutOfRangeException("Can have maximum of " + MaxTextItemsPerCell + " items per cell");
            }

            foreach (IDisplaytext item in items)
            {
                _columnData[columnNumber].Add(item);
            }
        }

        /// <summary>
        /// Set the specifed IDisplayText items to the cell in the specifed cell content number.
        /// </summary>
        /// <param name="columnNumber">The column number.  The first column is 0.</param>
        /// <param name="items">The IDisplayText items to set to the cell.</param>
        /// <remarks>
        /// Any previously set items will be deleted and replaced with the newest set.
        /// </remarks>
        public void SetCellContents(int columnNumber, params IDisplaytext[] items)
        {
            if (columnNumber < 0 || columnNumber >= MaxColumns)
            {
                throw new ArgumentOutOfRangeException("columnNumber was not between 0 and " + MaxColumns);
            }
            if (items.Count() > MaxTextItemsPerCell)
            {
                throw new ArgumentOutOfRangeException("Can have maximum of " + MaxTextItemsPerCell + " items per cell");
            }
            _columnData[columnNumber] = new List<IDisplaytext>(items);
        }

        [Obsolete("Use SetCellContents")]
        public void SetData(int columnNumber, IDisplaytext data)
        {
            SetCellContents(columnNumber, new IDisplaytext[] { data });
        }

        [Obsolete("Use GetCellContents")]
        public IDisplaytext GetData(int forColumn)
        {
            if (forColumn < 0 || forColumn >= MaxColumns)
            {
                throw new ArgumentOutOfRangeException("forColumn was not between 0 and " + MaxColumns);
            }

            if (_columnData.ContainsKey(forColumn))
            {
                return _columnData[forColumn].FirstOrDefault();
            }

            return null;
        }

        public List<IDisplaytext> GetCellContents(int forColumn)
        {
            if (forColumn < 0 || forColumn >= MaxColumns)
            {
                throw new ArgumentOutOfRangeException("forColumn was not between 0 and " + MaxColumns);
            }

            if (_columnData.ContainsKey(forColumn))
            {
                return _columnData[forColumn];
            }

            return null;
        }
    }
}
