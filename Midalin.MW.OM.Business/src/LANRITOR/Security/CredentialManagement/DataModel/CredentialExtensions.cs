using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using LANRITOR.Security.Cryptography;

namespace LANRITOR.Security.CredentialManagement.DataModel
{
    /// <summary>
    /// Turns a set's stored attributes into its credential, as 016's DataAdapter does for data rows:
    /// each public property from the attribute of its name, CredentialGuid from the set, sensitive
    /// strings from the encrypted Unicode bytes.
    /// </summary>
    public static class CredentialExtensions
    {
        public static Credential FromDto(List<CredentialAttribute> attributes, Type credentialType, CryptoService cryptoService)
        {
            Credential credential = (Credential)Activator.CreateInstance(credentialType);
            foreach (PropertyInfo property in credentialType.GetProperties())
            {
                if (property.Name == "CredentialGuid")
                {
                    property.SetValue(credential, attributes[0].CredentialSetGuid, null);
                    continue;
                }
                CredentialAttribute attribute = attributes.FirstOrDefault(a => a.Name == property.Name);
                if (attribute == null)
                {
                    continue;
                }
                Type datatype = property.PropertyType.IsEnum ? Enum.GetUnderlyingType(property.PropertyType) : property.PropertyType;
                if (datatype == typeof(string))
                {
                    if (Attribute.GetCustomAttribute(property, typeof(SensitiveDataAttribute)) != null)
                    {
                        if (attribute.BinaryValue != null)
                            property.SetValue(credential, Encoding.Unicode.GetString(cryptoService.SymmetricDecrypt(attribute.BinaryValue)), null);
                    }
                    else
                    {
                        property.SetValue(credential, attribute.TextValue, null);
                    }
                }
                else if (datatype == typeof(byte[]))
                {
                    property.SetValue(credential, attribute.BinaryValue, null);
                }
                else if (attribute.NumericValue.HasValue)
                {
                    property.SetValue(credential, Convert.ChangeType(attribute.NumericValue.Value, datatype), null);
                }
            }
            return credential;
        }

        /// <summary>
        /// Encrypts the values of the attributes marked IsEncrypted with the installation's key.
        /// </summary>
        public static void Encrypt(this List<CredentialAttribute> attributes, CryptoService cryptoService)
        {
            foreach (CredentialAttribute attribute in attributes)
            {
                if (attribute.IsEncrypted && attribute.BinaryValue != null)
                {
                    attribute.BinaryValue = cryptoService.SymmetricEncrypt(attribute.BinaryValue);
                }
            }
        }
    }
}
