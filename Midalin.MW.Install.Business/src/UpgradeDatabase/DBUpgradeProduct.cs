/*
 * Defines three product values, SC, OM and DM, in the upgrade namespace.
 */
using LANRITOR.Setup;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;

namespace Midalin.MW.Install.Business.UpgradeDatabase
{
    public enum DBUpgradeProduct
    {
        SC,
        OM,
        DM
    }
}
