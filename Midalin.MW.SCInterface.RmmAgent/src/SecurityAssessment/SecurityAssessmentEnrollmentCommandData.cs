/*
 * Payload for a command carrying a single Enrolled flag. The only constructor takes it as an
 * argument, so there is no parameterless constructor.
 */
using LANRITOR.Communication.Commands;
using System;

namespace Midalin.MW.SCInterface.RmmAgent.SecurityAssessment
{
    [Serializable()]
    public class SecurityAssessmentEnrollmentCommandData : CommandData
    {
        public bool Enrolled { get; set; }

        public SecurityAssessmentEnrollmentCommandData(bool bEnrolled)
        {
            Enrolled = bEnrolled;
        }
    }
}
