/*
 * Declares the COM enumerator over a result set. Each ReadItem call returns one item as a string,
 * and callers read until AtEndOfStream is true. Error gives the failure text.
 */
namespace WSManAutomation {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Security;

    [ComImport, Guid("F3457CA9-ABB9-4FA5-B850-90E8CA300E7F"), TypeIdentifier]
    public interface IWSManEnumerator {
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        string ReadItem();

        [DispId(2)]
        bool AtEndOfStream {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
            get;
        }

        [DispId(8)]
        string Error {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
