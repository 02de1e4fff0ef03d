/*
 * Command data carrying the profile update DataSet, null until assigned.
 */
using System;
using System.Data;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class UpdateProfilesCommandData : CommandData
    {
        public DataSet UpdateProfilesData { get; set; }
    }
}
