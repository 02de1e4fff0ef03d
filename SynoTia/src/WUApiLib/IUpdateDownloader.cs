using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    /// <summary>
    /// Downloads the updates of its Updates collection, which must be set before Download.
    /// </summary>
    [CompilerGenerated]
    [Guid("68F1C6F9-7ECC-4666-A464-247FE12496C3")]
    [ComImport]
    [TypeIdentifier]
    public interface IUpdateDownloader
    {
        [DispId(1610743812)]
        UpdateCollection Updates
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743812)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743812)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1610743814)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IDownloadResult Download();
    }
}
