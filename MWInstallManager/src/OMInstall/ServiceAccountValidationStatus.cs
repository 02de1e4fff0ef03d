namespace MWInstallManager.OMInstall
{
    /// <summary>
    /// The outcome of checking the service account, kept on RegisterOM.AccountStatus. No value is
    /// set or read by the installer yet.
    /// </summary>
    public enum ServiceAccountValidationStatus
    {
    }
}
