/*
 * COM interface for the installer WuaHelper uses: it sets Updates to the batch, calls Install, and
 * calls Commit with flags 0 when the result requires a reboot. Each member is marked new, hiding
 * the inherited member of the same name from IUpdateInstaller3, so calls through this interface
 * bind to these declarations.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    [CompilerGenerated]
    [Guid("EF8208EA-2304-492D-9109-23813B0958E1")]
    [ComImport]
    [TypeIdentifier]
    public interface IUpdateInstaller4 : IUpdateInstaller3
    {
        [DispId(1610743813)]
        new UpdateCollection Updates
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743813)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743813)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1610743818)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new IInstallationResult Install();

        [DispId(1610940416)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        new void Commit([In] uint dwFlags);
    }
}
