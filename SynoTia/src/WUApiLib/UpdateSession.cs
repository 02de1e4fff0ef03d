using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    /// <summary>
    /// Embedded view of the update session class. Every searcher, downloader and installer comes
    /// from it.
    /// </summary>
    [CompilerGenerated]
    [Guid("816858A4-260D-4260-933A-2585F1ABC76B")]
    [ComImport]
    [TypeIdentifier]
    public interface UpdateSession
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IUpdateSearcher CreateUpdateSearcher();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1610743813)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IUpdateDownloader CreateUpdateDownloader();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1610743814)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IUpdateInstaller CreateUpdateInstaller();
    }
}
