using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LANRITOR.DataAccess.Sql
{
    /// <summary>
    /// MD5 over every value of every row the reader yields, in order: binary values (row versions)
    /// as their bytes, others as their invariant text. The same rows in the same order give the
    /// same hash on both ends of a sync.
    /// </summary>
    public class ChecksumDataProvider : IChecksumDataProvider
    {
        public byte[] GetMD5Hash(IDataReader dataReader)
        {
            using (MemoryStream data = new MemoryStream())
            {
                while (dataReader.Read())
                {
                    for (int i = 0; i < dataReader.FieldCount; i++)
                    {
                        object value = dataReader.GetValue(i);
                        byte[] bytes = value as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                        data.Write(bytes, 0, bytes.Length);
                    }
                }
                using (MD5 md5 = MD5.Create())
                {
                    return md5.ComputeHash(data.ToArray());
                }
            }
        }

        /// <summary>
        /// MD5 of the UTF-8 text as lower-case hex.
        /// </summary>
        public string GetMD5Hash(string input)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? ""));
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
