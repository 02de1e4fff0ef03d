using System.Text;

using LANRITOR.Sdk.Data.Context;

namespace LANRITOR.Sdk
{   
    public class DownloadHandler
    {
        protected static byte[] StringToByteArray(string str)
        {
            return new ASCIIEncoding().GetBytes(str);
        }

        /// <summary>
        /// Retrieve the contents of a file from the provider
        /// </summary>
        /// <param name="filename">handler defined file name</param>
        /// <param name="context">model context</param>
        public virtual byte[] Download(IMultiSiteContext context, string filename)
        {
            return null;
        }

        /// <summary>
        /// Retrieve the contents of a file from the provider
        /// </summary>
        /// <param name="filename">handler defined file name</param>
        /// <param name="context">model context</param>
        public virtual byte[] Download(ISiteContext context, string filename)
        {
            return null;
        }

        /// <summary>
        /// Retrieve the contents of a file from the provider
        /// </summary>
        /// <param name="filename">handler defined file name</param>
        /// <param name="context">model context</param>
        public virtual byte[] Download(IDeviceContext context, string filename)
        {
            return null;
        }
    }
}
