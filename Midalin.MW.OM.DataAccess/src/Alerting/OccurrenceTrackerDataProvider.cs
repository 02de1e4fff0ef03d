namespace Midalin.MW.OM.DataAccess.Alerting
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using LANRITOR.Common.Alerting.OccurrenceTracking;

    /// <summary>
    /// Keeps the occurrences of the alert rules in the AlertOccurrence table, so that a tracker
    /// made after a restart starts with the occurrences still inside its window.
    /// </summary>
    public class OccurrenceTrackerDataProvider : IOccurrenceTrackerDataProvider
    {
        public void InsertOccurrence(int alertRuleID, int objectID, long occurrenceDateTimeTicks, int eventCount)
        {
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(
                "INSERT INTO AlertOccurrence (AlertRuleID, ObjectID, OccurrenceDateTimeTicks, EventCount) VALUES (@alertRuleID, @objectID, @ticks, @eventCount)",
                SqlHelperGeneric.CreateDbParameterInt("@alertRuleID", alertRuleID), SqlHelperGeneric.CreateDbParameterInt("@objectID", objectID),
                SqlHelperGeneric.CreateDbParameter("@ticks", occurrenceDateTimeTicks), SqlHelperGeneric.CreateDbParameterInt("@eventCount", eventCount)));
        }

        public int DeleteOccurrences(int alertRuleID, int objectID, long occurrenceDateTimeTicksCutOff)
        {
            return SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(
                "DELETE FROM AlertOccurrence WHERE AlertRuleID = @alertRuleID AND ObjectID = @objectID AND OccurrenceDateTimeTicks < @ticks",
                SqlHelperGeneric.CreateDbParameterInt("@alertRuleID", alertRuleID), SqlHelperGeneric.CreateDbParameterInt("@objectID", objectID),
                SqlHelperGeneric.CreateDbParameter("@ticks", occurrenceDateTimeTicksCutOff)));
        }

        public void DeleteOccurrences(int alertRuleID, int objectID)
        {
            if (objectID == 0)
            {
                PurgeOccurrenceData(alertRuleID);
                return;
            }
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(
                "DELETE FROM AlertOccurrence WHERE AlertRuleID = @alertRuleID AND ObjectID = @objectID",
                SqlHelperGeneric.CreateDbParameterInt("@alertRuleID", alertRuleID), SqlHelperGeneric.CreateDbParameterInt("@objectID", objectID)));
        }

        public void PurgeOccurrenceData(int alertRuleID)
        {
            if (alertRuleID == 0)
            {
                SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("DELETE FROM AlertOccurrence"));
                return;
            }
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery("DELETE FROM AlertOccurrence WHERE AlertRuleID = @alertRuleID",
                SqlHelperGeneric.CreateDbParameterInt("@alertRuleID", alertRuleID)));
        }

        /// <summary>
        /// The tracker starts with the rule's stored occurrences, oldest first for each object.
        /// </summary>
        public OccurrenceTracker GetOccurrenceTracker(int alertRuleID, AlertOccurrenceThresholdDefinition occurrenceTrackerThreshold)
        {
            var occurrences = new Dictionary<int, Queue<OccurrenceTracker.OccurrenceInstance>>();
            DataSet stored = SqlHelperGeneric.ExecuteDataSet(new ParameterizedQuery(
                "SELECT ObjectID, OccurrenceDateTimeTicks, EventCount FROM AlertOccurrence WHERE AlertRuleID = @alertRuleID ORDER BY ObjectID, OccurrenceDateTimeTicks",
                SqlHelperGeneric.CreateDbParameterInt("@alertRuleID", alertRuleID)));
            foreach (DataRow row in stored.Tables[0].Rows)
            {
                int objectID = Convert.ToInt32(row["ObjectID"]);
                if (!occurrences.ContainsKey(objectID))
                    occurrences[objectID] = new Queue<OccurrenceTracker.OccurrenceInstance>();
                occurrences[objectID].Enqueue(new OccurrenceTracker.OccurrenceInstance(
                    new DateTime(Convert.ToInt64(row["OccurrenceDateTimeTicks"]), DateTimeKind.Utc), Convert.ToInt32(row["EventCount"])));
            }
            return new OccurrenceTracker(alertRuleID, occurrenceTrackerThreshold, occurrences, this);
        }
    }
}
