/*
 * Declares two fixed database names as public compile-time string constants.
 */
namespace Midalin.MW.Install.Business
{
    public class InstallConst
    {
        // Database Names
        public const string SCMasterDBName = "SCMaster";
        public const string SCDataDefaultDBName = "SCData_Default";
    }
}
