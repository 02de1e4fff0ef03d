/*
 * COM interface for a download's outcome: ResultCode, which WuaHelper checks for orcSucceeded or
 * orcSucceededWithErrors, and HResult, which it logs along with the download duration.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    [CompilerGenerated]
    [Guid("DAA4FDD0-4727-4DBE-A1E7-745DCA317144")]
    [ComImport]
    [TypeIdentifier]
    public interface IDownloadResult
    {
        [DispId(1610743809)]
        int HResult
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743809)]
            get;
        }

        [DispId(1610743810)]
        OperationResultCode ResultCode
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743810)]
            get;
        }
    }
}
