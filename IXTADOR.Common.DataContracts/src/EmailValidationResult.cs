/*
 * Email validation outcomes; Unknown is zero, so an unassigned value reads as Unknown.
 */
namespace IXTADOR.Common.DataContracts
{
  public enum EmailValidationResult
  {
    Unknown = 0,
    EmailLinkExpired,
    MismatchedUserEmailGuid,
    Valid
  }
}
