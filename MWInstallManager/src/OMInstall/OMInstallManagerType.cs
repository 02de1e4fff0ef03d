namespace MWInstallManager.OMInstall
{
    /// <summary>
    /// What an OmInstallManager run does: a new install, a manual upgrade, or changing the settings or
    /// the registration of an installed Onsite Manager.
    /// </summary>
    public enum OMInstallManagerType
    {
        OMNewInstall,
        OMManualUpgrade,
        OMConfiguration,
        OMRegistration
    }
}
