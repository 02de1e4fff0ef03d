using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    /// <summary>
    /// Installer interface version between IUpdateInstaller and IUpdateInstaller4. None of its own members are
    /// used.
    /// </summary>
    [CompilerGenerated]
    [Guid("3442D4FE-224D-4CEE-98CF-30E0C4D229E6")]
    [ComImport]
    [TypeIdentifier]
    public interface IUpdateInstaller2 : IUpdateInstaller
    {
    }
}
