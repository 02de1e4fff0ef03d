/*
 * Declares the COM resource locator that names the target of a session call. resourceUri sets the
 * resource and AddSelector narrows it to instances by key. FragmentPath selects part of a
 * resource, AddOption attaches options, and Error gives the failure text.
 */
namespace WSManAutomation {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Security;

    [TypeIdentifier, Guid("A7A1BA28-DE41-466A-AD0A-C4059EAD7428"), ComImport]
    public interface IWSManResourceLocator {
        [DispId(1)]
        string resourceUri {
            [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// selValue is marshalled as a VARIANT, so strings, numbers and other variant-compatible
        /// values can be passed as the selector value.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void AddSelector([In, MarshalAs(UnmanagedType.BStr)] string resourceSelName, [In, MarshalAs(UnmanagedType.Struct)] object selValue);
        [DispId(4)]
        string FragmentPath {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// mustComply defaults to 0. In WS-Management, a nonzero value requires the service to
        /// honour the option rather than ignore it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void AddOption([In, MarshalAs(UnmanagedType.BStr)] string OptionName, [MarshalAs(UnmanagedType.Struct), In] object OptionValue, [In] int mustComply = 0);
        [DispId(9)]
        string Error {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
