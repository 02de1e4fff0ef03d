/*
 * Holds the outcome of running one script or package step and turns it into the XML fragment that
 * the runner writes to standard output. Callers fill in the times, status, return code, captured
 * output, per-notification messages and system error details. ToString then puts these into a
 * fixed element order inside AutomatedTaskExecutionResult. CreateExecutionResult concatenates one
 * fragment per result inside an AutomatedTaskExecutionResults wrapper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace MWAutomationRunner
{
    public class MWAutomatedTaskExecutionResult
    {
        /// <summary>
        /// The format is ISO-like with three-digit milliseconds and no time zone. It is applied
        /// with the invariant culture so that separators do not change with the machine's locale.
        /// </summary>
        readonly string dateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fff";
        private Guid? packageNodeGuid;
        private DateTime? actualStartTime;
        private DateTime? actualEndTime;
        private int execStatus;
        private int? scriptReturnCode;
        private string scriptStdOut;
        private string scriptStdErr;
        /// <summary>
        /// Keyed by notification GUID, with the message text as the value. ToString emits one
        /// Notification element per entry.
        /// </summary>
        private Dictionary<Guid, string> notificationMessages;
        private string systemErrorMessage;
        private int? systemErrorCode;

        public Guid? PackageNodeGuid
        {
            get { return packageNodeGuid; }
            set { packageNodeGuid = value; }
        }

        public DateTime? ActualStartTime
        {
            get { return actualStartTime; }
            set { actualStartTime = value; }
        }

        public DateTime? AcutalEndTime
        {
            get { return actualEndTime; }
            set { actualEndTime = value; }
        }

        public int? ReturnCode
        {
            get { return scriptReturnCode; }
            set { scriptReturnCode = value; }
        }

        public string StdOut
        {
            get { return scriptStdOut; }
            set { scriptStdOut = value; }
        }

        public string StdErr
        {
            get { return scriptStdErr; }
            set { scriptStdErr = value; }
        }

        public int Status
        {
            get { return execStatus; }
            set { execStatus = value; }
        }

        public int? SystemErrorCode
        {
            get { return systemErrorCode; }
            set { systemErrorCode = value; }
        }

        public string SystemErrorMessage
        {
            get { return systemErrorMessage; }
            set { systemErrorMessage = value; }

        }

        public Dictionary<Guid,string> NotificationMessages 
        {
            get { return notificationMessages; }
            set { notificationMessages = value; }
        }

        /// <summary>
        /// Builds the notifications block first, so it can be passed as placeholder {9}. That block
        /// sits between StdErr and SystemErrorCode, even though its index is the last. When the
        /// dictionary is null or empty, {9} becomes an empty string and no Notifications element
        /// appears. Unset times and an unset system error code render as empty elements. A null
        /// ReturnCode also formats as empty. StdOut and StdErr are passed through
        /// Helper.Base64Encrypt before being placed in CDATA. The system error message and
        /// notification messages are placed in CDATA as given.
        /// </summary>
        public override string ToString()
        {
            StringBuilder notifications = new StringBuilder();
            if (NotificationMessages !=null && NotificationMessages.Count > 0)
            {
                notifications.Append("<Notifications>");
                foreach(Guid guid in NotificationMessages.Keys)
                {
                    notifications.Append("<Notification>");
                    notifications.Append(string.Format("<NotificationGuid>{0}</NotificationGuid>", guid));
                    notifications.Append(string.Format("<Message><![CDATA[{0}]]></Message>", NotificationMessages[guid]));
                    notifications.Append("</Notification>");
                }
                notifications.Append("</Notifications>");
            }
            return string.Format("<AutomatedTaskExecutionResult><PackageNodeGuid>{0}</PackageNodeGuid>"+
                                "<ActualStartTime>{1}</ActualStartTime>" +
                                "<ActualEndTime>{2}</ActualEndTime>" +
                                "<Status>{3}</Status>" +
                                "<ReturnCode>{4}</ReturnCode>" +
                                "<StdOut><![CDATA[{5}]]></StdOut>" +
                                "<StdErr><![CDATA[{6}]]></StdErr>" +
                                "{9}" +
                                "<SystemErrorCode><![CDATA[{7}]]></SystemErrorCode>" +
                                "<SystemErrorMessage><![CDATA[{8}]]></SystemErrorMessage>" +
                                "</AutomatedTaskExecutionResult>",
                                packageNodeGuid,
                                actualStartTime.HasValue ? ActualStartTime.Value.ToString(dateTimeFormat, CultureInfo.InvariantCulture) : string.Empty,
                                AcutalEndTime.HasValue ? AcutalEndTime.Value.ToString(dateTimeFormat, CultureInfo.InvariantCulture) : string.Empty,
                                Status,
                                ReturnCode,
                                Helper.Base64Encrypt(StdOut),
                                Helper.Base64Encrypt(StdErr),
                                systemErrorCode.HasValue ? systemErrorCode.Value.ToString() : string.Empty, 
                                systemErrorMessage,
                                notifications.ToString());
        }
    }
}
