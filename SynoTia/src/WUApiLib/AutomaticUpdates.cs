using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WUApiLib
{
    /// <summary>
    /// Embedded view of the automatic updates class; its members come from IAutomaticUpdates.
    /// </summary>
    [CompilerGenerated]
    [Guid("4A2F5C31-CFD9-410E-B7FB-29A653973A0F")]
    [ComImport]
    [TypeIdentifier]
    public interface AutomaticUpdates : IAutomaticUpdates
    {
    }
}
