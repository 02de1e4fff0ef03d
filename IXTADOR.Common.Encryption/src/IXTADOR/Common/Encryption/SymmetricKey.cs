namespace IXTADOR.Common.Encryption
{
    public class SymmetricKey
    {
        /// <summary>
        /// Get or set the key byte array
        /// </summary>
        public byte[] Key { get; set; }

        /// <summary>
        ///  Get or set the IV byte array
        /// </summary>
        public byte[] Iv { get; set; }
    }
}
