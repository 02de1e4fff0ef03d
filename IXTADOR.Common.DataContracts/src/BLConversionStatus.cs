/*
 * Encryption conversion states with fixed codes: complete, running or paused, each in either
 * direction.
 */
namespace IXTADOR.Common.DataContracts
{
  public enum BLConversionStatus
  {
    FullyDecrypted = 0x00,
    FullyEncrypted = 0x01,
    EncryptionInProgress = 0x02,
    DecryptionInProgress = 0x03,
    EncryptionPaused = 0x04,
    DecryptionPaused = 0x05,
  }
}
