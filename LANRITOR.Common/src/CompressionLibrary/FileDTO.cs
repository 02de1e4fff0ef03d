namespace LANRITOR.Common
{
    /// <summary>
    /// Content of one file taken out of an archive.
    /// </summary>
    public class FileDTO
    {
        public byte[] Binary { get; set; }
    }

    /// <summary>
    /// Name and modification time (DateTime.ToBinary) of one file taken out of an archive.
    /// </summary>
    public class FileMetaDTO
    {
        public string Name { get; set; }
        public long DateModified { get; set; }
    }
}
