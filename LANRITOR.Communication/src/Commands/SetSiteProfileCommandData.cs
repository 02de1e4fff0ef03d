/*
 * Command data carrying the site profile as one DataSet, null until assigned.
 */
using System;
using System.Data;

namespace LANRITOR.Communication.Commands
{
    [Serializable]
    public class SetSiteProfileCommandData : CommandData
    {
        public DataSet SiteProfileData { get; set; }
    }
}
