/*
 * Declares the COM session through which operations run against one endpoint. Get and Put read and
 * write one resource as text, and Invoke runs an action with a parameter string. Enumerate returns
 * an enumerator object over many instances, and Identify queries the endpoint itself. Error holds
 * the last failure text, and BatchItems and Timeout are read-write session settings.
 */
namespace WSManAutomation {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Security;

    [TypeIdentifier]
    [Guid("FC84FC58-1286-40C4-9DA0-C8EF6EC241E0")]
    [ComImport]
    public interface IWSManSession {
        /// <summary>
        /// Each resourceUri argument is a VARIANT, so either a URI string or a locator object from
        /// CreateResourceLocator can be passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Get([In, MarshalAs(UnmanagedType.Struct)] object resourceUri, [In] int flags = 0);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Put([In, MarshalAs(UnmanagedType.Struct)] object resourceUri, [In, MarshalAs(UnmanagedType.BStr)] string resource, [In] int flags = 0);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Invoke([In, MarshalAs(UnmanagedType.BStr)] string actionUri, [In, MarshalAs(UnmanagedType.Struct)] object resourceUri, [MarshalAs(UnmanagedType.BStr), In] string parameters, [In] int flags = 0);
        /// <summary>
        /// The returned IDispatch is the enumerator described by IWSManEnumerator. filter and
        /// dialect default to empty strings and flags to zero, and _WSManEnumFlags values can be
        /// OR-ed into flags.
        /// </summary>
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Enumerate([MarshalAs(UnmanagedType.Struct), In] object resourceUri, [In, MarshalAs(UnmanagedType.BStr)] string filter = "", [In, MarshalAs(UnmanagedType.BStr)] string dialect = "", [In] int flags = 0);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Identify([In] int flags = 0);
        [DispId(8)]
        string Error {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(9)]
        int BatchItems {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
            set;
        }

        [DispId(10)]
        int Timeout {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
            set;
        }
    }
}
