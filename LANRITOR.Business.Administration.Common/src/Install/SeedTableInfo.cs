using System;

namespace LANRITOR.Business.Administration.Common.Install
{
    /// <summary>
    /// Names a seed table an installation asks the Service Center for.
    /// </summary>
    [Serializable]
    public class SeedTableInfo
    {
    }
}
