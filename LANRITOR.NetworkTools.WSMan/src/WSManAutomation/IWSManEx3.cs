/*
 * Declares the COM entry object for WS-Management. CreateConnectionOptions yields an options
 * object, CreateSession takes a connection string, flags and that object and returns a session,
 * and CreateResourceLocator builds a locator.
 */
namespace WSManAutomation {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Security;

    [Guid("6400E966-011D-4EAC-8474-049E0848AFAD"), TypeIdentifier, ComImport]
    public interface IWSManEx3 : IWSManEx2 {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateSession([In, Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] string connection, [Optional, In, DefaultParameterValue(0)] int flags, [Optional, In, MarshalAs(UnmanagedType.IDispatch)] object connectionOptions);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateConnectionOptions();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateResourceLocator([In, MarshalAs(UnmanagedType.BStr)] string strResourceLocator = "");
    }
}
