namespace Midalin.Mwus.Client.DataModel
{
    /// <summary>
    /// A generic class that can be used as arguments or return values in service calls.
    /// </summary>
    /// <typeparam name="ValueType">The type of the <see cref="Value"/> property.</typeparam>
    public class TypedValue<ValueType>
    {
        /// <summary>
        /// The generic value.
        /// </summary>
        public ValueType Value { get; set; }
    }
}
