/*
 * COM interface for the automatic update service, declaring the ServiceEnabled flag and
 * EnableService, which WuaHelper calls when that flag is false; the runtime forwards each call to
 * the COM object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    [CompilerGenerated]
    [Guid("673425BF-C082-4C7C-BDFD-569464B8E0CE")]
    [ComImport]
    [TypeIdentifier]
    public interface IAutomaticUpdates
    {
        [DispId(1610743814)]
        bool ServiceEnabled
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1610743814)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1610743815)]
        void EnableService();
    }
}
