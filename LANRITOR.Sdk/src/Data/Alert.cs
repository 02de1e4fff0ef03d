using System;

namespace LANRITOR.Sdk.Data
{
    /// <summary>
    /// Wraps a single Alert instance.
    /// </summary>
    public class Alert
    {
        private string _title;
        private DateTime _timeCreated;

        /// <summary>
        /// Title which describes the alert.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
        }

        /// <summary>
        /// UTC timestamp for when this alert was triggered.
        /// </summary>
        public DateTime TimeCreated
        {
            get
            {
                return _timeCreated;
            }
        }
        internal Alert(string title, DateTime timeCreated)
        {
            this._title = title;
            this._timeCreated = timeCreated;
        }
    }
}
