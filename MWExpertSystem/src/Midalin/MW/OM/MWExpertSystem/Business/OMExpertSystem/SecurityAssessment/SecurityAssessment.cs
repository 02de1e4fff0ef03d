using Midalin.MW.OM.DataAccess;
using Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.SecurityAssessment.Common;

namespace Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.SecurityAssessment.Common
{
    public class EnrollmentStatus
    {
        public bool bEnrolled;
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.SecurityAssessment
{
    /// <summary>
    /// The site's enrolment in the security assessment, kept in MWConfig.
    /// </summary>
    public class EnrollmentManager : ModuleManager<EnrollmentManager>
    {
        private const string EnrolledKey = "SecurityAssessmentEnrolled";

        public EnrollmentStatus GetSecurityAssessmentEnrollmentStatus()
        {
            bool enrolled;
            bool.TryParse(OMCommonDataProvider.GetValueFromMWConfig(EnrolledKey), out enrolled);
            return new EnrollmentStatus { bEnrolled = enrolled };
        }

        public void UpdateSecurityAssessmentEnrollmentStatus(EnrollmentStatus status)
        {
            OMCommonDataProvider.SetValueInMWConfig(EnrolledKey, status.bEnrolled.ToString().ToLower());
            logger.Info("Security assessment enrolment: " + status.bEnrolled);
            Communication.ServiceCenter.Instance.SendData(new Midalin.MW.SCInterface.RmmAgent.SecurityAssessment.SecurityAssessmentEnrollmentCommandData(status.bEnrolled));
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.SecurityAssessment.SiteSecurityScan
{
    public class SiteSecurityScanManager : ModuleManager<SiteSecurityScanManager>
    {
        public void StartSiteSecurityScan()
        {
            Requested("site security scan");
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.SecurityAssessment.PatchSecurityScan
{
    public class PatchSecurityScanManager : ModuleManager<PatchSecurityScanManager>
    {
        public void RunPatchSecurityScan()
        {
            Requested("patch security scan");
        }
    }
}

namespace Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.SecurityAssessment.OpenPortScan
{
    public class OpenPortEnabledStatus
    {
        public bool Enabled;
    }

    /// <summary>
    /// Whether the open-port scan is on, kept in MWConfig.
    /// </summary>
    public class OpenPortScanManager : ModuleManager<OpenPortScanManager>
    {
        private const string EnabledKey = "OpenPortScanEnabled";

        public OpenPortEnabledStatus GetOpenPortEnabledStatus()
        {
            bool enabled;
            bool.TryParse(OMCommonDataProvider.GetValueFromMWConfig(EnabledKey), out enabled);
            return new OpenPortEnabledStatus { Enabled = enabled };
        }

        public void UpdateOpenPortEnabledStatus(OpenPortEnabledStatus status)
        {
            OMCommonDataProvider.SetValueInMWConfig(EnabledKey, status.Enabled.ToString().ToLower());
            logger.Info("Open port scan enabled: " + status.Enabled);
            Communication.ServiceCenter.Instance.SendData(new Midalin.MW.SCInterface.RmmAgent.SecurityAssessment.EnableOpenPortCommandData(status.Enabled));
        }
    }
}
