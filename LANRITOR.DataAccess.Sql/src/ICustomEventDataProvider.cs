/*
 * Declares reads of MWCustomEvent lists scoped to a site, a device or neither, and a bulk insert
 * of events under one CustomEventType.
 */
using System;

namespace LANRITOR.DataAccess.Sql
{
    using LANRITOR.Common;
    using System.Collections.Generic;

    public interface ICustomEventDataProvider
    {
        /// <summary>
        /// All three queries take the same filters after any scope Guid: schema name, event name, a
        /// property filter string, a from/to DateTime range, the user ID and an admin flag.
        /// </summary>
        List<MWCustomEvent> GetCustomEventsForSite(Guid siteGuid, string schemaName, string eventName, string propertyFilter, DateTime from, DateTime to, int userID, bool isAdmin);
        List<MWCustomEvent> GetCustomEventsForDevice(Guid deviceGuid, string schemaName, string eventName, string propertyFilter, DateTime from, DateTime to, int userID, bool isAdmin);
        List<MWCustomEvent> GetCustomEvents(string schemaName, string eventName, string propertyFilter, DateTime from, DateTime to, int userID, bool isAdmin);
        void InsertCustomEvents(CustomEventType customEventType, List<MWCustomEvent> customEvents);
    }
}
