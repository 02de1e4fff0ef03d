using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace LANRITOR.Sdk.Presentation.Strings
{
    /// <summary>
    /// Represent a (Single Value)KeyValue pair.
    /// </summary>
    [DataContract]
    public sealed class KeyValuePairString : IDisplaytext
    {
        private string _key;
        private IDisplaytext _value;

        /// <summary>
        /// Gets the key text.
        /// </summary>
        public string Key
        {
            get { return _key; }
        }

        /// <summary>
        /// Gets the value portion of the KeyValuePair.
        /// </summary>
        public IDisplaytext Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Sets the color of the rendered value.
        /// </summary>
        public Color ValueForegroundColor { get; set; }

        /// <summary>
        /// Initializes a new instance of the KeyValuePairString class.
        /// </summary>
        public KeyValuePairString(string key, IDisplaytext value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            this._key = key;
            this._value = value;
        }

        internal override void SubclassLock()
        {
            throw new NotImplementedException();
        }
    }
}
