/*
 * SQL execution choices, valued 0, 1 and 2 in declared order.
 */
namespace Midalin.MW.Install.Business.SqlScript
{
    public enum SqlExecutionMethod
    {
        SMO,
        
        PrmQueryList_InTransaction,

        PrmQueryList
    }
}
