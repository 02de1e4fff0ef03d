/*
 * Contract for adding and deleting Windows event alert records, each tied to an alert rule and a
 * device. Adding takes the collection method, event ID and level as nullable values.
 */
namespace Midalin.MW.OM.DataAccess.WindowsEventNT6
{
    using System;
    using LANRITOR.Common;
    using LANRITOR.Common.WindowsEvent;

    public interface IWindowsEventNT6DataProvider
    {
        void AddWindowsEventNT6Alert(
            Guid windowsEventNT6AlertGuid,
            int alertRuleID,
            int deviceID,
            MWWindowsEventCollectionMethod? collectionMethod,
            DateTime timeOfEvent,
            string eventLog,
            string eventSource,
            int? eventID,
            short? eventLevel,
            string details,
            TrackerType trackerType);

        /// <summary>
        /// Takes the collection method, event ID and level as non-nullable values, unlike the add.
        /// </summary>
        void DeleteWindowsEventNT6Alert(
            int alertRuleID,
            int deviceID,
            MWWindowsEventCollectionMethod collectionMethod,
            string eventLog,
            string eventSource,
            int eventID,
            short eventLevel);

        /// <summary>
        /// Narrows by rule, device and event log only, without source, event ID or level.
        /// </summary>
        void DeleteWindowsEventNT6AlertWithThresholdDefined(
            int alertRuleID,
            int deviceID,
            string eventLog);
    }
}
