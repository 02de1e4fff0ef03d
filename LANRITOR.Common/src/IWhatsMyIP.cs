using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// Returns the external address as a string.
    /// </summary>
    public interface IWhatsMyIP
    {
        /// <summary>
        /// Obtain your external IP
        /// </summary>
        /// <returns></returns>
        String WhatsMyIP();
    }
}
