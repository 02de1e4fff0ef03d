/*
 * Thrown when a monthly schedule is given an invalid setting; it carries the reason as an enum
 * value.
 */
using System;


namespace Midalin.MW.SCInterface.RmmAgent.Scheduling
{
    [Serializable]
    public class MonthScheduleValidationException : Exception
    {
        public MonthScheduleValidationException(ValidationErrorReason errorReason)
            : base()
        {
            this.ErrorReason = errorReason;
        }

        #region Properties
        public ValidationErrorReason ErrorReason
        {
            get;
            private set;
        }

        /// <summary>
        /// The message is just the enum name, such as "DayOfTheMonthOutOfRange", and no other text.
        /// </summary>
        public override string Message
        {
            get
            {
                return ErrorReason.ToString();
            }
        }
        #endregion

        #region Enums
        public enum ValidationErrorReason
        {
            DayOfTheMonthOutOfRange,
            StartDateExceedsDoNotExecuteAfter,
        }
        #endregion
    }
}
