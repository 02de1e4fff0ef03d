/*
 * Computes an uppercase hexadecimal SHA-1 digest of a string's UTF-8 bytes, through a static entry
 * point that delegates to a private instance method.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace LANRITOR.NetworkTools.Crypto
{
    public class CryptographyUtility
    {
        public static string ComputeSHA1Hash(string cleartext)
        {

            CryptographyUtility Hash = new CryptographyUtility();
            return Hash.SHA1Hash( cleartext );
        } // end of CryptographyUtility.ComputeSHA1Hash()

        private string SHA1Hash(string cleartextinput)
        {
            string retVal = string.Empty;

            // Null is hashed like the empty string, so both give the same 40-character digest.
            if (String.IsNullOrEmpty(cleartextinput))
            {
                cleartextinput = string.Empty;
            }

            // ComputeHash - returns byte array  
            try
            {
                var arrayByteTotal = SHA1.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(cleartextinput));

                // Convert byte array to a string   
                foreach (var arrayByte in arrayByteTotal)
                {
                    // X2 emits two uppercase hex digits per byte, keeping leading zeros.
                    retVal += arrayByte.ToString("X2");
                }
            }
            catch (Exception ex)
            {
            }
            
            return retVal;
        } // end of CryptographyUtility.SHA1Hash()

    } // end of class CryptographyUtility

}
