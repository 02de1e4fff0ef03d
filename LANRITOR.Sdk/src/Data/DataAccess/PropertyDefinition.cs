using System;

namespace LANRITOR.Sdk.Data.DataAccess
{
    /// <summary>
    /// Represents a property definition for complex objects defined in a schema.
    /// </summary>
    public abstract class PropertyDefinition
    {
        private string _name;
        private DataType _type;

        /// <summary>
        /// Possible data types for property values.
        /// </summary>
        public enum DataType
        {
            /// <summary>
            /// Represents values as booleans.
            /// </summary>
            Bool = 0,
            /// <summary>
            /// Represents values as bytes.
            /// </summary>
            Byte = 1,
            /// <summary>
            /// Represents values as DateTimes.
            /// </summary>
            DateTime = 2,
            /// <summary>
            /// Represents values as floats.
            /// </summary>
            Float = 3,
            /// <summary>
            /// Represents values as Guids.
            /// </summary>
            Guid = 4,
            /// <summary>
            /// Represents values as ints.
            /// </summary>
            Int = 5,
            /// <summary>
            /// Represents values as strings.
            /// </summary>
            String = 6,
            /// <summary>
            /// Represents values as longs.
            /// </summary>
            Long = 7,
            /// <summary>
            /// Represents values as strings with max length of 128.
            /// </summary>
            String128 = 8
        };

        /// <summary>
        /// Name that uniquely identifies the property.
        /// </summary>
        public string Name { get { return _name; } }

        /// <summary>
        /// Type used to describe the property values.
        /// </summary>
        public DataType Type { get { return _type; } }

        /// <summary>
        /// Creates an instance of the PropertyDefinition class.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="type">Collection type for the property.</param>
        public PropertyDefinition(string name, DataType type)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(name, "^[a-zA-Z][a-zA-Z0-9_]*$"))
            {
                throw new ArgumentException("'name' must start with a letter and can only contain alphanumeric and '_' characters");
            }

            _name = name;
            _type = type;
        }

        internal abstract void SubclassLock();
    }
}
