using System;
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate.Platform
{
    /// <summary>
    /// Describes one upgrade package as returned from GetUpgradePackageMetadata; the file itself
    /// comes from GetUpgradePackage.
    /// </summary>
    [DataContract]
    public class UpgradePackageMetadata
    {
        /// <summary>
        /// GetUpgradePackage looks packages up by this name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ProductType Product { get; set; }

        [DataMember]
        public ReleaseType ReleaseType { get; set; }

        /// <summary>
        /// The package version; compare it with the caller's CurrentVersion to decide whether it is
        /// newer.
        /// </summary>
        [DataMember]
        public Version BuildNumber { get; set; }

        [DataMember]
        public DateTime DatePublished { get; set; }

        /// <summary>
        /// This is an Url to access the download page.
        /// </summary>
        [DataMember]
        public string DownloadPageUrl { get; set; }

        /// <summary>
        /// This is an Url to access the release notes.
        /// </summary>
        [DataMember]
        public string ReleaseNotesUrl { get; set; }

        /// <summary>
        /// IsApplicable by the OM ensures that this package is intended and suitable 
        /// for an OM with the given version. Eg:- OM Major releases from 7.5 are not
        /// applicable for OMs without Service packs.
        /// </summary>
        [DataMember]
        public Version MinimumApplicableSCVersion { get; set; }
    }
}
