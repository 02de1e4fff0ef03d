namespace IXTADOR.Common.DataContracts
{
    using System;

    /// <summary>
    /// An exception that captures some key informaton to create a user friendly error, since all system error handling is at the higher
    /// functional levels.
    /// </summary>
    public class AzureSSOException : Exception
    {
        /// <summary>
        /// Maps to the resource strings for various validation errors. Don't change unless associated strings are being added as well.
        /// </summary>
        public enum ValidationErrorReason
        {
            /// <summary>
            /// Values are implicitly numbered from 0 in declaration order. Inserting a member in
            /// the middle renumbers every member after it, so add new reasons at the end.
            /// </summary>
            URLMissing = 0,
            URLInvalidFormat,
            URLMaxLengthExceeded,
            URLUnreachable,
            CertInvalidFileExtension,
            CertNotAssigned,
            CertInvalidFileFormat,
            CertInvalidIssuer,
            CertExpired,
            CertPrivateKeyExists,
            CertOtherException,
            IdentifierMissing,
            TenantIDMissing,
            TenantIDPoorlyFormatedGuid,
            AccessTokenMissing,
            AccessTokenExpiryInvalid
        }

        /// <summary>
        /// Construct an exception suitable for internationalization and user display and give it an easy way to access the error reason.
        /// </summary>
        /// <param name="errorReason"></param>
        public AzureSSOException(ValidationErrorReason errorReason)
        {
            // No message or inner exception is passed to the base class, so the reason is the only
            // detail this exception carries.
            this.ErrorReason = errorReason;
        }

        /// <summary>
        /// Property to allow access to the error state so the correct error message can be displayed by the UI.
        /// </summary>
        public ValidationErrorReason ErrorReason { get; private set; }

        /// <summary>
        /// Override of the exception message that maps to the Azure specific exception.
        /// </summary>
        public override string Message
        {
            get
            {
                // Message is the enum member name, for example "CertExpired", and is not a
                // localized text.
                return this.ErrorReason.ToString();
            }
        }

    }
}
