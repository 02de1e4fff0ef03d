/*
 * Declares operating system and asset change enumerations. OSType numbers its members implicitly
 * from -1, so Win95 is 0 and Win2016Server is 18, and inserting a member renumbers all later ones.
 */
namespace LANRITOR.AssetManagement
{
    public enum OSType : short
    {
        Unknown = -1,
        Win95,
        Win98,
        WinMe,
        WinNT351,
        WinNT40,
        Win2000,
        Win2000Server,
        WinXP,
        Win2003Server,
        WinVista,
        Win2008Server,
        Win7,
        Win2008ServerR2,
        Win8,
        Win2012Server,
        Win2012ServerR2,
        Win81,
        Win10,
        Win2016Server
    }

    /// <summary>
    /// This differs in numbering from LANRITOR.Common.ChangeType, where New = 1 and Deleted = 2.
    /// </summary>
    public enum ChangeType
    {
        New = 0,
        Changed = 1,
        NotChanged = 2,
        Deleted = 3
    }
}
