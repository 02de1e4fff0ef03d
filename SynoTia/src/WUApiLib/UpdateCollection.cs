using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    /// <summary>
    /// Embedded view of an ordered, zero-based collection of updates.
    /// </summary>
    [CompilerGenerated]
    [Guid("07F7438C-7709-4CA5-B518-91279288134E")]
    [ComImport]
    [TypeIdentifier]
    public interface UpdateCollection : IEnumerable
    {
        [DispId(0)]
        IUpdate this[[In] int index]
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        [DispId(1610743809)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743809)]
            get;
        }

        /// <summary>
        /// Returns the index of the added update.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1610743811)]
        int Add([In] [MarshalAs(UnmanagedType.Interface)] IUpdate value);
    }
}
