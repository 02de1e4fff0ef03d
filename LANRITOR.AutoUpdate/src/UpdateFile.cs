/*
 * Holds a file name with its extension and the file's full contents as bytes, as carried by
 * components and upgrade packages.
 */
using System.Runtime.Serialization;

namespace LANRITOR.AutoUpdate
{
    [DataContract]
    public class UpdateFile
    {
        [DataMember]
        public string FileNameWithExtension { get; set; }

        [DataMember]
        public byte[] FileContents { get; set; }

        /// <summary>
        /// Leaves both properties null.
        /// </summary>
        public UpdateFile()
        {
        }

        public UpdateFile(string fileNameWithExtension, byte[] fileContents)
        {
            FileNameWithExtension = fileNameWithExtension;
            FileContents = fileContents;
        }
    }
}
