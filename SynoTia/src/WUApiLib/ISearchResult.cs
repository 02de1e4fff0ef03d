/*
 * COM interface for a search's outcome, exposing only the Updates collection that
 * GetAvailableUpdates returns and the other searches enumerate.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    [CompilerGenerated]
    [Guid("D40CFF62-E08C-4498-941A-01E25F0FD33C")]
    [ComImport]
    [TypeIdentifier]
    public interface ISearchResult
    {
        [DispId(1610743811)]
        UpdateCollection Updates
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743811)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
