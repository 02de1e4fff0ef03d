using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANRITOR.Sdk.Presentation
{
    public sealed class OutlineList : IContentLayout
    {
        private const int DEFAULT_MAX_SIZE = 10;
        private List<KeyValuePair<IndentationLevel, IDisplaytext>> _values;
        private int _maxSize;

        /// <summary>
        /// Gets the maximum number of values to display.
        /// </summary>
        public int MaxSize
        {
            get { return _maxSize; }
        }

        /// <summary>
        /// Gets the number of values contained.
        /// </summary>
        public int Count
        {
            get { return _values.Count; }
        }

        /// <summary>
        /// Gets the list of values that will be displayed.
        /// </summary>
        public ReadOnlyCollection<KeyValuePair<IndentationLevel, IDisplaytext>> Values
        {
            get { return _values.AsReadOnly(); }
        }

        /// <summary>
        /// Initialize a new instance of the OutlineList class.
        /// </summary>
        public OutlineList()
        {
            _values = new List<KeyValuePair<IndentationLevel, IDisplaytext>>();
            _maxSize = DEFAULT_MAX_SIZE;
        }

        /// <summary>
        /// Add a value to be displayed.
        /// </summary>
        public void AddValue(IDisplaytext value, IndentationLevel indentLevel)
        {
            if (_values.Count < MaxSize)
            {
                _values.Add(new KeyValuePair<IndentationLevel, IDisplaytext>(indentLevel, value));
            }
            else
            {
                throw new ArgumentOutOfRangeException("value", "Maximum size " + MaxSize + " has been reached");
            }
        }

        internal override void SubclassLock()
        {
            throw new NotImplementedException();           
        }
    }
}
