/*
 * Maps a byte array to a Guid by hashing it with MD5.
 */
using System;
using System.Security.Cryptography;



namespace Midalin.MW.OM.DataAccess.UpdateServices
{
    public static class DataAccessUtils
    {
        /// <summary>
        /// Static convenience method for client usage
        /// </summary>
        public static Guid FromFileDigest(byte[] fileDigest)
        {
            byte[] data;
            using (MD5 md = MD5.Create()) data = md.ComputeHash(fileDigest);
            // MD5 yields 16 bytes, exactly a Guid's size, so equal input always gives equal Guids.
            return new Guid(data);
        }
    }
}
