/*
 * COM interface for the outcome of an install batch, read by WuaHelper after Install: ResultCode
 * decides success, RebootRequired leads to a commit, and HResult is logged on failure.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    [Guid("A43C56D6-7451-48D4-AF96-B6CD2D0D9B7A")]
    [ComImport]
    [CompilerGenerated]
    [TypeIdentifier]
    public interface IInstallationResult
    {
        [DispId(1610743809)]
        int HResult
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743809)]
            get;
        }

        [DispId(1610743810)]
        bool RebootRequired
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743810)]
            get;
        }

        [DispId(1610743811)]
        OperationResultCode ResultCode
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743811)]
            get;
        }

        /// <summary>
        /// updateIndex is the zero-based position of the update in the collection given to the
        /// installer, and WuaHelper reads each result's HResult to pick the updates to download
        /// again.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IUpdateInstallationResult GetUpdateResult([In] int updateIndex);
    }
}
