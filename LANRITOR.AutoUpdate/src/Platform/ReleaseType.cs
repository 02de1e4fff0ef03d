/*
 * Lists release kinds; NotSpecified is zero and so the unset default.
 */
namespace LANRITOR.AutoUpdate.Platform
{
    public enum ReleaseType
    {
        NotSpecified,

        MajorRelease,

        HotFix
    }
}
