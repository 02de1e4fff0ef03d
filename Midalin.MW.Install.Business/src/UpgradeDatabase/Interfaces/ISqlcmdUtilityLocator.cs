/*
 * Internal interface whose single member, GetPath, returns a path string.
 */
namespace Midalin.MW.Install.Business.UpgradeDatabase.Interfaces
{
    interface ISqlcmdUtilityLocator
    {
        string GetPath();
    }
}
