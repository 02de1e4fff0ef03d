/*
 * Shared contract for every subnet kind: an identifier, a read-only type name, a tag, an exclusion
 * flag and a count of addresses.
 */
using System;

namespace IXTADOR.Common.Common
{
    public interface ISubnet
    {
        #region Properties

        Guid SubnetGuid { get; set; }
        string Type { get; }

        string Tag { get; set; }

        bool Excluded { get; set; }
        #endregion


        #region Methods

        long GetIpAddressCount();

        #endregion
    }
}
