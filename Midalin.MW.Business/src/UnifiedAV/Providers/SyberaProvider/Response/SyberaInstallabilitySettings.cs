/*
 * Nineteen boolean include_ flags, one per component named in each property. Every flag defaults
 * to false when unset. With no serialization attributes, serializers use these snake_case names
 * exactly as written, so renaming a property changes its wire name.
 */
namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	public class SyberaInstallabilitySettings
	{
		public bool include_mail_protection { get; set; }
		public bool include_id_protection { get; set; }
		public bool include_web_protection { get; set; }
		public bool include_firewall { get; set; }
		public bool include_file_shield { get; set; }
		public bool include_rescue_disk { get; set; }
		public bool include_webrep { get; set; }
		public bool include_exchange { get; set; }
		public bool include_sharepoint { get; set; }
		public bool include_browser_cleanup { get; set; }
		public bool include_safe_zone_browser { get; set; }
		public bool include_shredder { get; set; }
		public bool include_software_updater { get; set; }
		public bool include_wifi_inspector { get; set; }
		public bool include_sec_dns { get; set; }
		public bool include_password_manager { get; set; }
		public bool include_antispam { get; set; }
		public bool include_sandbox { get; set; }
		public bool include_webcam_shield { get; set; }
	}
}
