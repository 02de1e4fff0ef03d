/*
 * A settable record carrying one patch revision: identity, texts, dates, knowledge base and link
 * lists, categories, classification, languages, type, severity, publication state and license
 * details. Links to other patches are kept only as GUID lists for bundled, required and superseded
 * patches, and revisions are listed as PatchRevisionId entries with their release dates.
 */
using System;
using System.Collections.Generic;

namespace Midalin.Mwus.Client.DataModel
{
    public class PatchTransfer
    {
        public Guid Guid { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string LegacyName { get; set; }
        public DateTime ArrivalDate { get; set; }
        public DateTime ReleaseDate { get; set; }
        /// <summary>
        /// The same InstallationBehavior type serves both installing and uninstalling, so each can
        /// differ in impact, reboot handling and network needs.
        /// </summary>
        public InstallationBehavior InstallationBehavior { get; set; }
        public InstallationBehavior UninstallationBehavior { get; set; }
        public List<string> KbArticleNumbers { get; set; }
        public List<string> AdditionalInformationUrls { get; set; }
        public bool IsLatestRevision { get; set; }
        public bool HasSupersededPatches { get; set; }
        public List<Guid> PatchCategories { get; set; }
        public Guid PatchClassification { get; set; }
        public List<string> SecurityBulletins { get; set; }
        public List<string> SupportedUpdateLanguages { get; set; }
        public PatchType PatchType { get; set; }
        public MsrcSeverity MsrcSeverity { get; set; }
        public PublicationState PublicationState { get; set; }
        public int RevisionNumber { get; set; }
        public List<PatchRevisionId> RevisionIds { get; set; }
        public List<Guid> BundledPatchGuids { get; set; }
        public List<Guid> RequiredPatchGuids { get; set; }
        public List<Guid> SupersededPatchGuids { get; set; }
        /// <summary>
        /// IsLatestRevision is a stored flag, not computed from RevisionNumber and
        /// LatestRevisionNumber, so the three can be set independently.
        /// </summary>
        public int LatestRevisionNumber { get; set; }
        public bool RequiresLicenseAgreementAcceptance { get; set; }
        public string LicenseAgreementText { get; set; }
        public bool HasLicenseAgreement { get; set; }
    }
}
