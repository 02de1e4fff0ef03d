/*
 * Names the database products an upgrade works on, numbered from zero in declared order.
 */
namespace Midalin.MW.Install.Business.UpgradeDatabase
{
    public enum DBProductInitial : int
    {
        SCMaster,
        SCData,
        OM,
        DM,
        /// <summary>
        /// Shares OM's value 2, so the two compare equal and cannot be told apart at runtime.
        /// </summary>
        SQLEXPRESS = OM
    }
}
