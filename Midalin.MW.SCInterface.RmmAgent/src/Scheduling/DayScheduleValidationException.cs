/*
 * Carries a ValidationErrorReason for a rejected day schedule; DaySchedule.SetDaySchedule throws
 * it with StartDateExceedsDoNotExecuteAfter when the end date precedes the start date, and Message
 * returns the reason's enum name.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Scheduling
{
    [Serializable]
    public class DayScheduleValidationException : Exception
    {
        public DayScheduleValidationException(ValidationErrorReason errorReason)
        {
            this.ErrorReason = errorReason;
        }

        public ValidationErrorReason ErrorReason { get; private set; }

        public override string Message
        {
            get
            {
                return ErrorReason.ToString();
            }
        }

        public enum ValidationErrorReason
        {
            StartDateExceedsDoNotExecuteAfter,
            RunEveryNumHoursOutOfRange
        }
    }
}
