/*
 * Result codes of download and install operations, numbered 0 to 5 in declaration order, so that
 * order has to match the values the agent returns.
 */
using System.Runtime.InteropServices;

namespace WUApiLib
{
    [TypeIdentifier("b596cc9f-56e5-419e-a622-e01bb457431e", "WUApiLib.OperationResultCode")]
    public enum OperationResultCode
    {
        orcNotStarted,
        orcInProgress,
        orcSucceeded,
        orcSucceededWithErrors,
        orcFailed,
        orcAborted
    }
}
