/*
 * Exception signalling that an EDMX file did not contain what was expected, carrying that file's
 * path.
 */
using System;

namespace LANRITOR.DataAccess.Sql.Entities
{
    public class UnexpectedEdmxFileContentException : ApplicationException
    {
        public string FilePath { get; set; }

        public UnexpectedEdmxFileContentException(string filePath, string message)
            : base(message)
        {
            FilePath = filePath;
        }
    }
}
