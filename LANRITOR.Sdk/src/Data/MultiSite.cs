/*
 * Plain set of five mutable counts for sites, hosts, guests, alerts and events.
 */
namespace LANRITOR.Sdk.Data
{
    public class MultiSite
    {
        public int SiteCount { get; set; }
        public int HostCount { get; set; }
        public int GuestCount { get; set; }
        public int AlertCount { get; set; }
        public int EventCount { get; set; }
    }
}
