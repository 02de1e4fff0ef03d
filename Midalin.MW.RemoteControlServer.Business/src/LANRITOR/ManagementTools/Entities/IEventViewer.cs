#region Using directives

using System.ServiceModel;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Contract defining the event viewer service contract for exposing the product
    /// event logs over a binding.
    /// </summary>
    [ServiceContract]
    public interface IEventViewer : ITargetContext
    {
        /// <summary>
        /// Gets the list of event log types available to the session.
        /// </summary>
        [OperationContract]
        EventLogInfoSummary GetEventLogs();

        /// <summary>
        /// Gets the list of event infos to the caller 
        /// </summary>
        [OperationContract]
        EventLiteInfoSummary GetEventLiteInfos(string logName, SortProperty sortProperty, SortDirection sortDirection, int pageNumber, int pageSize, int maxServerItems);

        /// <summary>
        /// Gets a single event info implementation by its record id.
        /// </summary>
        /// <param name="logName">The type of Event Log to get the event info type from.</param>
        /// <param name="eventRecordID">The record ID to query the logName type for.</param>
        /// <returns>An error container with a query for the underlying event info.</returns>
        [OperationContract]
        OperationResult GetEventInfo(string logName, long eventRecordID);
    }
}
