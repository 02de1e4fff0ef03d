using System;
using Midalin.MW.OM.DataAccess;

namespace Midalin.MW.OM.Business.Common
{
    /// <summary>
    /// Identity of this OM installation.
    /// </summary>
    public static class ApplicationContext
    {
        /// <summary>
        /// The installation id kept in MWConfig, which the server knows this OM by.
        /// </summary>
        public static Guid GetOMGuid()
        {
            return new Guid(OMCommonDataProvider.GetValueFromMWConfig("InstallationID"));
        }
    }
}
