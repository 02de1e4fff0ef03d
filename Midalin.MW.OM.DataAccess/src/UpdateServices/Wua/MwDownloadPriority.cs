namespace Midalin.MW.OM.DataAccess.UpdateServices.Wua
{
    /// <summary>
    /// Possible values for the WUA deployments download priority column in
    /// MW_Deployments table.
    /// </summary>
    public enum MwDownloadPriority : byte
    {
        /// <summary>
        /// Lower number means higher priority; keep this order for stored rows.
        /// </summary>
        High = 0,
        Medium = 1,
        Low = 2
    }
}
