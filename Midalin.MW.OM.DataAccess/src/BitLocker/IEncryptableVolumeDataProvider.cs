using IXTADOR.Common.DataContracts;
using System.Collections.Generic;

namespace Midalin.MW.OM.DataAccess.BitLocker
{
    /// <summary>
    /// The list can mix assets from two sources, so callers should not assume one device kind.
    /// </summary>
    public interface IEncryptableVolumeDataProvider
    {
        /// <summary>
        /// Gets all encryptable volume assets. Returned list can contain MW agent and EPO device based assets.
        /// </summary>
        IList<EncryptableVolumeAsset> GetEncryptableVolumeAssets();
    }
}
