/*
 * Enumerations for patch metadata values in the client data model. Most are plain sequential
 * values, while RevisionChanges is a bit set.
 */
using System;

namespace Midalin.Mwus.Client.DataModel
{
    public enum InstallationImpact
    {
        Normal = 0,
        Minor,
        RequiresExclusiveHandling
    }

    public enum MsrcSeverity
    {
        Unspecified,
        Low,
        Moderate,
        Important,
        Critical
    }

    public enum PatchCategoryType
    {
        Company,
        Product,
        ProductFamily
    }

    public enum PatchState
    {
        /// <summary>
        /// Numbering starts at 1, so a default zero value matches no named state. PatchType does
        /// the same.
        /// </summary>
        LicenseAgreementNotReady = 1,
        InstallationImpossible,
        NotNeeded,
        NotReady,
        Ready,
        Canceled,
        Failed,
        LicenseAgreementFailed
    }

    public enum PatchType
    {
        Software = 1,
        Driver
    }

    public enum PublicationState
    {
        Published,
        Expired
    }

    public enum RebootBehavior
    {
        NeverReboots = 0,
        AlwaysRequiresReboot,
        CanRequestReboot
    }

    /// <summary>
    /// Each member has its own bit, so changes combine. FileBinaries | Eula is 4 + 32 = 36, and
    /// None (0) means no bit is set.
    /// </summary>
    [Flags]
    public enum RevisionChanges
    {
        None = 0,
        Expired = 1 << 0,
        ApplicabilityRules = 1 << 1,
        FileBinaries = 1 << 2,
        InstallationInformation = 1 << 3,
        DescriptiveProperties = 1 << 4,
        Eula = 1 << 5,
        SupersededUpdates = 1 << 6
    }
}
