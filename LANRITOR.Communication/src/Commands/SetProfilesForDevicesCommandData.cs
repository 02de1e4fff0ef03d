/*
 * Command data carrying a single DataSet of device profiles, null until assigned.
 */
using System;
using System.Data;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class SetProfilesForDevicesCommandData : CommandData
    {
        public DataSet ProfilesForDevicesData { get; set; }
    }
}
