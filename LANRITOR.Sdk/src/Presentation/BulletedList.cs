using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LANRITOR.Sdk.Presentation
{
    public sealed class BulletedList : IContentLayout
    {
        private const int DEFAULT_MAX_SIZE = 10;
        private List<IDisplaytext> _values;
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
        public ReadOnlyCollection<IDisplaytext> Values
        {
            get { return _values.AsReadOnly(); }
        }

        /// <summary>
        /// Initialize a new instance of the BulletedList class.
        /// </summary>
        public BulletedList()
            : this(DEFAULT_MAX_SIZE)
        {

        }

        internal BulletedList(int size)
        {
            _values = new List<IDisplaytext>();
            _maxSize = size;
        }

        /// <summary>
        /// Add a value to be displayed.
        /// </summary>
        public void AddValue(IDisplaytext value)
        {
            if (_values.Count < MaxSize)
            {
                _values.Add(value);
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
