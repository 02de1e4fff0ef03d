using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    /// <summary>
    /// Installer interface version between IUpdateInstaller2 and IUpdateInstaller4. None of its own members are
    /// used.
    /// </summary>
    [CompilerGenerated]
    [Guid("16D11C35-099A-48D0-8338-5FAE64047F8E")]
    [ComImport]
    [TypeIdentifier]
    public interface IUpdateInstaller3 : IUpdateInstaller2
    {
    }
}
