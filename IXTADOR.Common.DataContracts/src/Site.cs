/*
 * Describes a site through its identifiers, postal and contact details, status, VPN state,
 * version, program and comment. It also has several computed properties that are not data members.
 * Each of these is worked out again from the serialized fields on every read. The version shown
 * depends on InstallSiteType, ProgramId comes from ProgramSummary, and the time values combine
 * LastUpTime, TimeAtSite and the current UTC clock. With no DataMember attribute, these computed
 * values are not written when the contract is serialized.
 */
using System;
using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    [DataContract]
    public class Site
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string SiteName { get; set; }

        [DataMember]
        public string ClientId { get; set; }

        [DataMember]
        public Guid SiteGuid { get; set; }

        [DataMember]
        public string CompanyName { get; set; }

        [DataMember]
        public string Street { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string PoBox { get; set; }

        [DataMember]
        public string Province { get; set; }

        [DataMember]
        public string PostalCode { get; set; }
        [DataMember]
        public string Country { get; set; }

        [DataMember]
        public string ContactName { get; set; }

        [DataMember]
        public string ContactPhone { get; set; }

        [DataMember]
        public string ContactEmail { get; set; }

        [DataMember]
        public SiteStatus Status { get; set; }

        [DataMember]
        public DateTime? LastUpTime { get; set; }

        [DataMember]
        public DateTime? TimeAtSite { get; set; }

        [DataMember]
        public bool? VpnRequest { get; set; }

        [DataMember]
        public VpnStatus VpnStatus { get; set; }

        [DataMember]
        public DateTime? InstallDate { get; set; }

        /// <summary>
        /// When the LS updates it to false. After that next server notification will send the LS updates.
        /// When set to true it indicates that LS requires server update
        /// </summary>
        [DataMember]
        public bool LsUpdate { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Value to show onsite manager version
        /// </summary>
        public string OnsiteManagerVersion
        {
            get
            {
                // Every install type except ManagedEdgeSite gets Version. ManagedEdgeSite gets an
                // empty string.
                if (this.InstallSiteType != SiteType.ManagedEdgeSite)
                    return this.Version;

                return string.Empty;
            }
        }

        /// <summary>
        /// Indicates whether alerting is enabled on the site.
        /// </summary>
        [DataMember]
        public bool AlertingEnabled { get; set; }

        [DataMember]
        public SiteType InstallSiteType { get; set; }

        [DataMember]
        public ProgramSummary ProgramSummary { get; set; }

        /// <summary>
        /// Falls back to 0 when ProgramSummary is null, so reading this never throws and never
        /// returns null.
        /// </summary>
        public int ProgramId { get { return this.ProgramSummary?.Id ?? 0; } }

        [DataMember]
        public string Comment { get; set; }

        public DateTime? GetCurrentTimeAtSite
        {
            // Subtracts TimeDifference from the current UTC time and returns null whenever
            // TimeDifference is null, that is whenever LastUpTime is unset. Example: a difference
            // of 5 hours at 13:00 UTC gives 08:00.
            get { return TimeDifference == null ? default(DateTime?) : DateTime.UtcNow.Subtract((TimeSpan)TimeDifference); }
        }

        public TimeSpan? TimeDifference
        {
            // LastUpTime minus TimeAtSite, so 12:00 minus 07:00 gives 5 hours. A null TimeAtSite
            // is replaced by default(DateTime), and the result is then the span from that minimum
            // date up to LastUpTime.
            get { return LastUpTime == null ? default(TimeSpan?) : ((DateTime)LastUpTime).Subtract(TimeAtSite ?? default(DateTime)); }
        }

        public TimeSpan? TimeDown
        {
            // Time since the site was last up, from LastUpTime to the current UTC time, which
            // compares LastUpTime as a UTC value. Returns null when LastUpTime is unset.
            get { return LastUpTime == null ? default(TimeSpan?) : DateTime.UtcNow.Subtract((DateTime)LastUpTime); }
        }

        public bool IsAnyContactInfoPresent
        {
            get
            {
                // True if any one address or contact field is non-null and non-empty. Whitespace
                // counts as present. SiteName, CompanyName and ClientId are not checked.
                return !String.IsNullOrEmpty(Street) || 
                    !String.IsNullOrEmpty(City) ||
                    !String.IsNullOrEmpty(PoBox) ||
                    !String.IsNullOrEmpty(Province) ||
                    !String.IsNullOrEmpty(PostalCode) ||
                    !String.IsNullOrEmpty(Country) ||
                    !String.IsNullOrEmpty(ContactName) ||
                    !String.IsNullOrEmpty(ContactPhone) ||
                    !String.IsNullOrEmpty(ContactEmail);
            }
        }

        [DataMember]
        public string PublicIpAddress { get; set; }
    }
}
