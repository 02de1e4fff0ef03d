/*
 * Full is 0, Image 1, OM_Normal 2; Normal and Silent alias Full and Image.
 */
namespace LANRITOR.Common.OMInstall{
    public enum InstallMode
    {
        Full,
        Image, OM_Normal,
        Normal = Full, Silent = Image
    }
}
