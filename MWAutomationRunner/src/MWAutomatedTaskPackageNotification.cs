/*
 * Describes one notification attached to a package step: a check type and value that decide when
 * it applies, and the message text. ParsePackage fills these from each Notification element.
 */
using System;

namespace MWAutomationRunner
{
    public class MWAutomatedTaskPackageNotification
    {
        Guid _notificationGuid;
        /// <summary>
        /// Uses the same check type enum as chain items, parsed from the numeric Condition text.
        /// </summary>
        MWAutomatedTaskPackageCheckType _condition;
        string _conditionValue;
        string _message;

        public MWAutomatedTaskPackageCheckType Condition
        {
            get { return _condition; }
            set { _condition = value; }
        }

        public string ConditionValue
        {
            get { return _conditionValue; }
            set { _conditionValue = value; }
        }
        
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public Guid NotificationGuid
        {
            get { return _notificationGuid; }
            set { _notificationGuid = value; }
        }
    }
}
