using System;
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate.Marketing
{
    /// <summary>
    /// Marked both Serializable and DataContract so it works with either serializer.
    /// </summary>
    [Serializable()]
    [DataContract()]
    public class MarketingMessage
    {
        /// <summary>
        ///  The Globally Unique ID for this message
        /// </summary>
        private Guid messageGuid;

        /// <summary>
        /// The text of the message to be displayed
        /// </summary>
        private string text;

        /// <summary>
        /// An optional link URL that will appear with the message
        /// </summary>
        private string linkUrl;

        /// <summary>
        /// The textual representation of the source for this message (E.g. Connectwise)
        /// </summary>
        private string source;

        /// <summary>
        /// An optional time to start showing this message
        /// </summary>
        private DateTime? startDate;

        /// <summary>
        /// And optional time to stop showing this message
        /// </summary>
        private DateTime? endDateInclusive;

        /// <summary>
        ///  The Globally Unique ID for this message
        /// </summary>
        [DataMember()]
        public Guid MessageGuid
        {
            get { return messageGuid; }
            set { messageGuid = value; }
        }

        /// <summary>
        /// The id the localdb assign to this message. 
        /// </summary>
        [DataMember()]
        public int? MessageID { get; set; }

        /// <summary>
        /// The text of the message to be displayed
        /// </summary>
        [DataMember()]
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// An optional link URL that will appear with the message
        /// </summary>
        [DataMember()]
        public string LinkUrl
        {
            get { return linkUrl; }
            set { linkUrl = value; }
        }

        /// <summary>
        /// The textual representation of the source for this message (E.g. Connectwise)
        /// </summary>
        [DataMember()]
        public string Source
        {
            get { return source; }
            set { source = value; }
        }

        /// <summary>
        /// An optional time to start showing this message
        /// </summary>
        [DataMember()]
        public DateTime? StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        /// <summary>
        /// An optional time to stop showing this message
        /// </summary>
        [DataMember()]
        public DateTime? EndDateInclusive
        {
            get { return endDateInclusive; }
            set { endDateInclusive = value; }
        }

        /// <summary>
        /// The Language (culture) for this message
        /// </summary>
        [DataMember()]
        public string Language
        {
            get;
            set;
        }
        /// <summary>
        /// Constructor for the message,  used within LANRITOR code
        /// </summary>
        /// <param name="guid">The Globally Unique ID for this message</param>
        /// <param name="messageText">The text of the message to be displayed</param>
        /// <param name="msgUrl">An optional link URL that will appear with the message</param>
        /// <param name="msgSource">The textual representation of the source for this message (E.g. Connectwise)</param>
        /// <param name="msgStartDate">An optional time to start showing this message</param>
        /// <param name="msgEndDate">An optional time to stop showing this message</param>
        /// <param name="language">The Language (culture) for this message</param>
        public MarketingMessage(Guid guid, string messageText, string msgUrl, string msgSource,
                                DateTime? msgStartDate, DateTime? msgEndDate, string language)
        {
            this.messageGuid = guid;
            this.text = messageText;
            this.linkUrl = msgUrl;
            this.source = msgSource;
            this.startDate = msgStartDate;
            this.endDateInclusive = msgEndDate;
            this.Language = language;
        }

        /// <summary>
        /// Constructor for the message,  used when serialization is needed
        /// </summary>
        public MarketingMessage() { }
    }
}
