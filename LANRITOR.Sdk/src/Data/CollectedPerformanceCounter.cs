namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// Wraps information on a single collected performance counter value.
    /// </summary>
    public class CollectedPerformanceCounter
    {
        internal string _category;
        internal string _instance;
        internal string _counter;

        /// <summary>
        /// Returns the counter category of the collected performance counter.
        /// </summary>
        public string Category
        {
            get
            {
                return this._category;
            }
        }

        /// <summary>
        /// Returns the name of the instance of the counter, if any.
        /// </summary>
        public string Instance
        {
            get
            {
                return this._instance;
            }
        }

        /// <summary>
        /// Returns the counter name.
        /// </summary>
        public string Counter
        {
            get
            {
                return this._counter;
            }
        }

        internal CollectedPerformanceCounter()
        { }
    }
}
