using System;
using System.Linq;

namespace LANRITOR.Sdk.Presentation.Strings
{
    [Serializable]
    public sealed class DateTimeString : IDisplaytext
    {
        private DateTime _dateTime;

        public DateTime Date
        {
            get { return _dateTime; }
        }

        public string FormatString { get; set; }

        /// <summary>
        /// This method extracts the datetime object from the underlying message and return a string with the proper format for this servers LOCALE.
        /// </summary>
        /// <returns>Returns the string in the format dictated by the FormatString member variable for the LOCALE where this service center is running</returns>
        public string GetFormattedText()
        {
            return _dateTime.ToString(FormatString);
        }

        /// <summary>
        /// Initialize a new instance of the DateTimeString class
        /// </summary>
        public DateTimeString(DateTime dateTime)
        {
            _dateTime = dateTime;
        }

        internal override void SubclassLock()
        {
            throw new NotImplementedException();
        }
    }
}
