using System;
using System.Collections.Generic;
using Midalin.Mwus.Client.DataModel;

namespace Midalin.Mwus.Client.Interfaces
{
    public interface IPatchStatusService
    {
        /// <summary>
        /// Get device patch status events from given date
        /// </summary>
        /// <param name="anchorDate">New anchor date for next request</param>
        /// <param name="newAnchorDate"></param>
        List<PatchDeviceEvent> GetPatchDeviceEvents(DateTime? anchorDate, out DateTime newAnchorDate);
    }
}
