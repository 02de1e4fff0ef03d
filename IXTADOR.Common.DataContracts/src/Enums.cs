/*
 * Declares two status enums: one for encryption and decryption progress, exposed through data
 * contract serialization with every member marked, and a plain email validation result.
 */
using System.Runtime.Serialization;

namespace IXTADOR.Common.DataContracts
{
	[DataContract(Namespace = DataContractNamespaces.CommonDataContracts)]
	public enum BLConversionStatus
	{
		[EnumMember]
		FullyDecrypted,
		[EnumMember]
		FullyEncrypted,
		[EnumMember]
		EncryptionInProgress,
		[EnumMember]
		DecryptionInProgress,
		[EnumMember]
		EncryptionPaused,
		[EnumMember]
		DecryptionPaused
	}

	public enum EmailValidationResult
	{
		/// <summary>
		/// Unknown is value zero, so an unassigned field of this type defaults to it.
		/// </summary>
		Unknown,
		EmailLinkExpired,
		MismatchedUserEmailGuid,
		Valid
	}

}
