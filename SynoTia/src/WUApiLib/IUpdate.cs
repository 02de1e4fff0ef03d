/*
 * COM interface for one update, declaring the properties WuaHelper reads to log, filter and
 * prepare updates: title, deadline, identity, whether the EULA is accepted and whether the files
 * are on disk, plus AcceptEula.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    [CompilerGenerated]
    [Guid("6A92B07A-D821-4682-B423-5C805022CC4D")]
    [ComImport]
    [DefaultMember("Title")]
    [TypeIdentifier]
    public interface IUpdate
    {
        /// <summary>
        /// DispId 0 marks Title as the default member, matching the DefaultMember attribute on the
        /// interface.
        /// </summary>
        [DispId(0)]
        string Title
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Returned as a VARIANT-marshalled object rather than a DateTime, so a missing deadline
        /// can come back as null, and callers check for null before casting.
        /// </summary>
        [DispId(1610743813)]
        object Deadline
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743813)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }

        [DispId(1610743817)]
        bool EulaAccepted
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743817)]
            get;
        }

        [DispId(1610743820)]
        IUpdateIdentity Identity
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743820)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// WuaHelper reads this both to choose what to download and, after the download, to choose
        /// what to install.
        /// </summary>
        [DispId(1610743824)]
        bool IsDownloaded
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743824)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1610743847)]
        void AcceptEula();
    }
}
