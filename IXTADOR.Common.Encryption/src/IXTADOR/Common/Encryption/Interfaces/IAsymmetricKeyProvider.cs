/*
 * Supplies the RSA key string that the asymmetric encryptor loads as XML.
 */
namespace IXTADOR.Common.Encryption.Interfaces
{
    public interface IAsymmetricKeyProvider
    {
        string GetKey();
    }
}
