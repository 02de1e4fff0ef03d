/*
 * Builds the settings for two listening services, a policy service and then a report service, from
 * the "MW/Antivirus" configuration section, using a default port and scheme where a value is
 * missing. The constructor does all the work, so a caller reads AVConfigList and NeedToHandleCert
 * as soon as the object exists. Each entry carries a port, a default port, a scheme, an SSL flag
 * and an inbound firewall rule name. ConfigureCertificate uses these to reserve URLs, open ports
 * and bind a certificate.
 */
using System;
using System.Collections.Generic;
using LANRITOR.Common;
using LANRITOR.Common.Configuration;

namespace OMConfigureCertificateTool
{
    public class AVConfigProvider
    {
        private const int DefaultPolicyServicePort = 7206;
        private const int DefaultReportServicePort = 7207;
        private const string InboundRuleNamePolicyService = "MIDALIN Managed Workplace Policy Service for Cloud Care Client";
        private const string InboundRuleNameReportService = "MIDALIN Managed Workplace Report Service for Cloud Care Client";
        /// <summary>
        /// Holds exactly two entries after construction: index 0 is the policy service with default
        /// port 7206, and index 1 is the report service with default port 7207.
        /// </summary>
        public List<AVConfig> AVConfigList { get; set; }

        /// <summary>
        /// Becomes true when either entry resolves to https. It stays false only when both schemes
        /// resolve to something else, which lets callers skip all certificate work.
        /// </summary>
        public bool NeedToHandleCert { get; set; }
        private string DefalutSchema = "https";
        public AVConfigProvider()
        {
            AVConfigList = new List<AVConfig>();
            Configurator configurator = new Configurator();
            AVConfig avConfig = new AVConfig();
            avConfig.DefaultPort = DefaultPolicyServicePort;
            object value = configurator.GetKey("MW/Antivirus", "AvPolicyServicePort");
            // A missing key yields the default port. A present value goes through Convert.ToInt32,
            // so a non-numeric string throws from the constructor instead of falling back.
            if(value == null)
            {
                avConfig.Port = DefaultPolicyServicePort;
            }
            else
            {
                avConfig.Port = Convert.ToInt32(value);
            }
            avConfig.Schema = configurator.GetKey("MW/Antivirus", "AvPolicyServiceSchema");
            // A null, empty or whitespace-only scheme falls back to https, so an unset scheme
            // turns SSL on.
            if (avConfig.Schema == null || string.IsNullOrEmpty(avConfig.Schema.Trim()))
            {
                avConfig.Schema = DefalutSchema;
            }
            // The match ignores case: "HTTPS" enables SSL, while "http" leaves EnableSSL false and
            // does not clear NeedToHandleCert if the first entry already set it.
            if (avConfig.Schema.Equals("https", StringComparison.OrdinalIgnoreCase))
            {
                avConfig.EnableSSL = true;
                NeedToHandleCert = true;
            }

            avConfig.FirewallRuleName = InboundRuleNamePolicyService;
            AVConfigList.Add(avConfig);

            // A new object is needed here, because changing the first instance would alter the
            // entry already in the list.
            avConfig = new AVConfig();
            avConfig.DefaultPort = DefaultReportServicePort;
            value = configurator.GetKey("MW/Antivirus", "AvReportServicePort");
            if (value == null)
            {
                avConfig.Port = DefaultReportServicePort;
            }
            else
            {
                avConfig.Port = Convert.ToInt32(value);
            }
            avConfig.Schema = configurator.GetKey("MW/Antivirus", "AvReportServiceSchema");
            if (avConfig.Schema == null || string.IsNullOrEmpty(avConfig.Schema.Trim()))
            {
                avConfig.Schema = DefalutSchema;
            }
            if (avConfig.Schema.Equals("https", StringComparison.OrdinalIgnoreCase))
            {
                avConfig.EnableSSL = true;
                NeedToHandleCert = true;
            }
            avConfig.FirewallRuleName = InboundRuleNameReportService;
            AVConfigList.Add(avConfig);
        }
    }


    public class AVConfig
    {
        public int Port { get; set; }
        public int DefaultPort { get; set; }
        public string Schema { get; set; }
        public bool EnableSSL { get; set; }

        public string FirewallRuleName { get; set; }
    }
     
}
