/*
 * Supplies the AES key and IV bytes used by the symmetric encryptor.
 */
namespace IXTADOR.Common.Encryption.Interfaces
{
    public interface ISymmetricKeyProvider
    {
        SymmetricKey GetKey();
    }
}
