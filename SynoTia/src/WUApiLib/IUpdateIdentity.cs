/*
 * COM interface for an update's identity, declaring only UpdateID, a string that DetectNow logs
 * and passes to the Guid constructor.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    [CompilerGenerated]
    [Guid("46297823-9940-4C09-AED9-CD3EA6D05968")]
    [ComImport]
    [TypeIdentifier]
    public interface IUpdateIdentity
    {
        [DispId(1610743811)]
        string UpdateID
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743811)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
