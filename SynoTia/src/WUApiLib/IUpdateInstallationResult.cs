/*
 * COM interface for one update's install result, whose HResult is compared with 0x8024200D to
 * decide whether that update is downloaded and installed again.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    [CompilerGenerated]
    [Guid("D940F0F8-3CBB-4FD0-993F-471E7F2328AD")]
    [ComImport]
    [TypeIdentifier]
    public interface IUpdateInstallationResult
    {
        [DispId(1610743809)]
        int HResult
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743809)]
            get;
        }
    }
}
