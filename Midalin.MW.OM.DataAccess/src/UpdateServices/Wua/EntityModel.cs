namespace Midalin.MW.OM.DataAccess.UpdateServices.Wua
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    /// <summary>
    /// Name of the WUA entity connection, used to look up its connection string.
    /// </summary>
    public static class EntityModel
    {
        /// <summary>
        /// Name of the entitymodel.
        /// </summary>
        public const string Name = "WuaDataEntities";
    }
}
