using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    /// <summary>
    /// Installs the updates of its Updates collection, which must be set before Install.
    /// </summary>
    [CompilerGenerated]
    [Guid("7B929C68-CCDC-4226-96B1-8724600B54C2")]
    [ComImport]
    [TypeIdentifier]
    public interface IUpdateInstaller
    {
        [DispId(1610743813)]
        UpdateCollection Updates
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
        IInstallationResult Install();
    }
}
