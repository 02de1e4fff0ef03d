using System;

namespace LANRITOR.Communication.Common
{
    /// <summary>
    /// Stores data that monitors website performance.
    /// </summary>
    [Serializable()]
    public class WebsiteMonitoringDataPointBase
    {
        /// <summary>
        /// Creates a new WebsiteMonitoringDataPoint
        /// </summary>
        public WebsiteMonitoringDataPointBase()
        {
        }


        private Boolean m_isCloudServiceType = false;
        public Boolean IsCloudServiceType
        {
            get { return m_isCloudServiceType; }
            set { m_isCloudServiceType = value; }
        }

        private Int32 m_websiteID;
        /// <summary>
        /// The ID that identifies the website.
        /// </summary>
        public Int32 WebsiteID
        {
            get { return m_websiteID; }
            set { m_websiteID = value; }
        }


        private DateTime m_timeOfSample;
        /// <summary>
        /// The time of the sample.
        /// </summary>
        public DateTime TimeOfSample
        {
            get { return m_timeOfSample; }
            set { m_timeOfSample = value; }
        }

        private WebsiteStatus m_websiteStatus;
        /// <summary>
        /// The status of the website.
        /// </summary>
        public WebsiteStatus WebsiteStatus
        {
            get { return m_websiteStatus; }
            set { m_websiteStatus = value; }
        }
        private Int32 m_responseTime;
        /// <summary>
        /// The response time in milisceconds.
        /// </summary>
        public Int32 ResponseTime
        {
            get { return m_responseTime; }
            set { m_responseTime = value; }
        }

        private Int32 m_transactionDuration;
        /// <summary>
        /// The transaction duration in miliseconds.
        /// </summary>
        public Int32 TransactionDuration
        {
            get { return m_transactionDuration; }
            set { m_transactionDuration = value; }
        }

        private SearchResult m_searchResult;
        /// <summary>
        /// If the sample is for a keyword or a regex search, stores the result of that search.
        /// </summary>
        public SearchResult SearchResult
        {
            get { return m_searchResult; }
            set { m_searchResult = value; }
        }

        private string m_headerCapture = "";
        public string HeaderCapture
        {
            get { return m_headerCapture; }
            set
            {
                // Values longer than 200 characters are silently cut to their first 200.
                if (value.Length > 200)
                {
                    m_headerCapture = value.Substring(0, 200);
                }
                else
                {
                    m_headerCapture = value;
                }
            }
        }

        private string m_failureCaptureContent = "";
        public string FailureCaptureContent
        {
            get { return m_failureCaptureContent; }
            set { m_failureCaptureContent = value; }
        }

        private string m_errorMessage = "";
        public string ErrorMessage
        {
            get { return m_errorMessage; }
            set { m_errorMessage = value; }
        }

        private string errorMessageResxName;
        public string ErrorMessageResxName
        {
            get { return errorMessageResxName; }
            set { errorMessageResxName = value; }
        }

        private string errorMessageResxValueParams;
        public string ErrorMessageResxValueParams
        {
            get { return errorMessageResxValueParams; }
            set { errorMessageResxValueParams = value; }
        }



        /// <summary>
        /// Returns a string of all name value  pairs for easier debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string retStr = "";
            // Only the properties declared on this base type are listed, so properties added by a
            // derived type are left out. Null values are printed as "NULL REF" so every property
            // still gets a line.
            foreach (System.Reflection.PropertyInfo currProp in typeof(WebsiteMonitoringDataPointBase).GetProperties())
            {
                Object PropValue = currProp.GetValue(this, null);

                if (PropValue == null)
                    PropValue = "NULL REF";
                    

                retStr += currProp.Name + ": " + PropValue.ToString() + System.Environment.NewLine;
            }
            return retStr;
        }


    }
}
