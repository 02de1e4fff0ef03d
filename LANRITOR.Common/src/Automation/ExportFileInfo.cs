using System;
using System.IO;

namespace LANRITOR.Common.Automation
{
    /// <summary>
    /// This is a lightweight class that allows us to serialize the FileInfo
    /// class so it can be sent across a webservice interface.  
    /// </summary>
    [Serializable]
    public class ExportFileInfo
    {
        public string FileName
        {
            get;
            set;
        }

        public long Length
        {
            get;
            set;
        }

        /// <summary>
        /// A FileInfo for a file that does not exist throws on Length.
        /// </summary>
        public ExportFileInfo(FileInfo fi)
        {
            FileName = fi.Name;
            Length = fi.Length;
        }
    }
}
