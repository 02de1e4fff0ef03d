namespace IXTADOR.Common.DataContracts
{
    using IXTADOR.Common.Common;
    using System;
    using System.IO;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// The [Serializable] attribute covers this class, but the X509Certificate property below holds
    /// an X509Certificate2, so binary serialization of a populated instance is not expected to
    /// succeed. Carry the raw certificate bytes separately.
    /// </summary>
    [Serializable]
    public class AzureAdConfig
    {
        public bool isEnabled { get; set; }

        // This object is not serializable, neither directly nor indirectly
        public X509Certificate2 X509Certificate { get; set; }
        
        public Guid azureAdTenantId { get; set; }
        public string azureAdSAMLIdentifier { get; set; }

        public string azureIDPUrl { get; set; }
        public string certDescription { get; set; }

        public bool provisioningEnabled { get; set; }
        public string accessToken { get; set; }
        public DateTime? accessTokenValidTo { get; set; }

        /// <summary>
        /// This limit applies to azureIDPUrl. Validate checks it before the enabled check, so
        /// disabled configs are held to it too.
        /// </summary>
        public const int IdpLoginUrlMaxLength = 510;

        public AzureAdConfig()
        {
        }

        /// <summary>
        /// There can be only 2 certificates in a federation. The default certificate and 1 alternate certificate.
        /// This method allows for the assignment of certificates to allow either default or alternate.
        /// If there is no certificate assigned, create the default certificate.
        /// If there is a certificate assigned, which could be the default or previously defined alternate certificate, overwrite 
        /// it with the new certificate, essentially making it default or alternate based on creation order.
        /// </summary>
        /// <remarks>
        /// Since this call is not maintaining unnecessary types, it enforces run-time checks on binary input to assure it is a likely certificate.
        /// </remarks>
        /// <param name="certBinary">Certificate as raw binary data</param>
        public void AssignCertificate(byte[] certBinary)
        {
            // Null or empty input throws FileNotFoundException rather than AzureSSOException, so
            // callers that map ErrorReason to UI text must handle it separately.
            if (certBinary == null || certBinary.Length == 0)
                throw new FileNotFoundException();
            // Any failure while loading or describing the certificate is reported as
            // CertInvalidFileFormat, and the underlying exception is discarded.
            try
            {
                if (this.X509Certificate == null)
                {
                    this.X509Certificate = new X509Certificate2(certBinary);
                }
                else
                {
                    // Import loads the new data into the existing instance, so anything else
                    // holding a reference to this certificate object sees the replacement as well.
                    this.X509Certificate.Import(certBinary);
                }

                // The description is the subject followed by the expiry date, formatted with the
                // current culture. It is rebuilt on every assignment.
                this.certDescription = string.Format("{0} {1}", this.X509Certificate.Subject.ToString(), this.X509Certificate.NotAfter.ToString());
            }
            catch (Exception)
            {
                throw new AzureSSOException(AzureSSOException.ValidationErrorReason.CertInvalidFileFormat);
            }
                
        }

        /// <summary>
        /// The Guid constructor throws for both null and malformed strings, and both cases surface
        /// as TenantIDPoorlyFormatedGuid.
        /// </summary>
        public void SetTenantID(string tenantID)
        {
            try
            {
                this.azureAdTenantId = new Guid(tenantID);
            }
            catch(Exception)
            {
                throw new AzureSSOException(AzureSSOException.ValidationErrorReason.TenantIDPoorlyFormatedGuid);
            }
        }
                    
        /// <summary>
        /// Creates a debug string about the object. Doesn't output certificate data for security reasons. Only output high level debug info.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // accessToken and the tenant id are left out, so this string can be logged without
            // exposing the provisioning token.
            return String.Format("[Enabled = {0}; Certificate is null = {1}; Certificate Summary = {2}, IdpLoginUrl = {3}]", this.isEnabled, (this.X509Certificate == null), this.certDescription, this.azureIDPUrl);
        }

        /// <summary>
        /// Validates an AzureADConfig object. 
        /// A config can be in a bad state if it is enabled but incomplete, in case of partially failed SaveConfig.
        /// A config can also be technically valid but "disabled," in the case of setup or later removal and there are still bits meant to be preserved, such as cert.
        /// This gives the ability to do a requestConfig operation to get a config object even if it is NOT COMPLETE 
        /// but make a distinction about whether something exists, since the SSO service is intended to check for a complete valid configuration everywhere it is used.
        /// Throws an AzureSSOException if the config is not valid for business use.
        /// </summary>
        public void Validate()
        {
            // A null URL fails even when the config is disabled. An empty string passes while
            // disabled and is rejected only once the config is enabled.
            if (this.azureIDPUrl == null)
                throw new AzureSSOException(AzureSSOException.ValidationErrorReason.URLInvalidFormat);
            if (this.azureIDPUrl.Length > IdpLoginUrlMaxLength)
                throw new AzureSSOException(AzureSSOException.ValidationErrorReason.URLMaxLengthExceeded);

            // Stop validating here if this object is disabled, which will make no other relevant validations indecipherable.
            // Also, any Enabled object will NEVER have a null cert. When this changes, if it does, in the future this 
            // part of the property test will be needed.
            if (!this.isEnabled) return;

            if (this.azureIDPUrl == string.Empty)
                throw new AzureSSOException(AzureSSOException.ValidationErrorReason.URLMissing);

            Uri uriResult;
            // Only absolute URIs are accepted, so a host name without a scheme is rejected.
            if (!Uri.TryCreate(azureIDPUrl, UriKind.Absolute, out uriResult))
                throw new AzureSSOException(AzureSSOException.ValidationErrorReason.URLInvalidFormat);

            if (string.IsNullOrEmpty(this.azureAdSAMLIdentifier))
                throw new AzureSSOException(AzureSSOException.ValidationErrorReason.IdentifierMissing);

            if (this.azureAdTenantId.Equals(Guid.Empty))
                throw new AzureSSOException(AzureSSOException.ValidationErrorReason.IdentifierMissing);

            // Validate Cert.
            if (this.X509Certificate == null)
                throw new AzureSSOException(AzureSSOException.ValidationErrorReason.CertNotAssigned);

            // NotAfter is in local time, so it is compared with DateTime.Now rather than UtcNow.
            if (this.X509Certificate.NotAfter < DateTime.Now)
                throw new AzureSSOException(AzureSSOException.ValidationErrorReason.CertExpired);

            // Only a public certificate is accepted here. A file that carries a private key is
            // rejected.
            if (this.X509Certificate.HasPrivateKey)
                throw new AzureSSOException(AzureSSOException.ValidationErrorReason.CertPrivateKeyExists);

            // replacing CertificateAsBase64, which is GetPublicKeyString
            // https://msdn.microsoft.com/en-us/library/system.security.cryptography.x509certificates.x509certificate.getpublickeystring(v=vs.110).aspx
            if (String.IsNullOrEmpty(this.X509Certificate.GetPublicKeyString()))
                throw new Exception("Certificate.GetPublicKeyString returned null or empty string");

            // This check and the public key check above throw a plain Exception with no
            // ErrorReason, unlike the other checks in this method.
            if (String.IsNullOrEmpty(this.X509Certificate.IssuerName.Name))
                throw new Exception("Certificate.IssuerName.Name returned null or empty string");

            // The access token rules apply only when provisioning is enabled. Only the presence of
            // an expiry is checked, not whether it has already passed.
            if(provisioningEnabled == true && String.IsNullOrEmpty(this.accessToken))
                throw new AzureSSOException(AzureSSOException.ValidationErrorReason.AccessTokenMissing);

            if (provisioningEnabled == true && !this.accessTokenValidTo.HasValue)
                throw new AzureSSOException(AzureSSOException.ValidationErrorReason.AccessTokenExpiryInvalid);
        }
    }
}
