namespace LANRITOR.Common.ASM
{
    /// <summary>
    /// POCO for holding patch information so that it can be requested and passed via WCF calls.
    /// </summary>
    public class XpPatch
    {
        /// <summary>
        /// The unique identifier for this patch
        /// </summary>
        public string PatchUid { get; set; }
        /// <summary>
        /// A comma delimited list of patch UIDs that supersede this patch
        /// </summary>
        public string SupersedingPatchUidCommaDelimited { get; set; }
        /// <summary>
        /// The type of patch these are
        /// </summary>
        public string PatchType { get; set; }
        /// <summary>
        /// The name of the notification shown on the device for this patch
        /// </summary>
        public string NotificationName { get; set; }
        /// <summary>
        /// A comma delimited list of products that will get this patch
        /// </summary>
        public string ProductsCommaDelimited { get; set; }
        /// <summary>
        /// The language/platform specific download URLs for this patch.
        /// </summary>
        public XpPatchDownload[] DownloadUrls { get; set; }
    }

    /// <summary>
    /// POCO for specifying the specific download URL for each language for a given patch
    /// </summary>
    public class XpPatchDownload
    {
        /// <summary>
        /// The unique identifier of the patch
        /// </summary>
        public string PatchUid { get; set; }
        /// <summary>
        /// The language for the file
        /// </summary>
        public string Language { get; set; }
        /// <summary>
        /// The download URI for the file
        /// </summary>
        public string DownloadURI { get; set; }
        /// <summary>
        /// The file name of the file
        /// </summary>
        public string FileName { get; set; }
    }
}
