/*
 * Declares the COM connection options object that carries credentials into session creation. The
 * GUID and dispatch ids must match the native type.
 */
namespace WSManAutomation {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Security;

    [Guid("F704E861-9E52-464F-B786-DA5EB2320FDD")]
    [TypeIdentifier]
    [ComImport]
    public interface IWSManConnectionOptions {
        [DispId(1)]
        string UserName {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Password has only a setter, so a stored password cannot be read back through this
        /// interface.
        /// </summary>
        [DispId(2)]
        string Password {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
