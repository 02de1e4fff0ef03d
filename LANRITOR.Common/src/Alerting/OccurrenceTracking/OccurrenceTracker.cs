/*
 * Tracks timestamped occurrences for one alert rule, separately for each object ID, and reports
 * when their weighted count within a sliding time window reaches a threshold. Each call to
 * TrackAndCheckThreshold adds an occurrence to that object's in-memory queue and saves it through
 * the data provider. It then drops entries older than the window from memory and storage and sums
 * the remaining CountOfDistinctData values against NumberOfOccurrences. Queues must stay in
 * ascending time order; an older occurrence or a full queue wipes the object's data and throws.
 * Methods that take both locks take a static object shared by every tracker before the instance's
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace LANRITOR.Common.Alerting.OccurrenceTracking
{
    public class OccurrenceTracker
    {
        private static readonly ILog _logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Per-object cap on queue entries: when a queue already holds 1024 entries, the next
        /// tracked occurrence clears that object's memory and storage and throws instead of being
        /// added.
        /// </summary>
        private const int MaxQueueItemCountSafetyLimit = 1024;

        private IOccurrenceTrackerDataProvider _occurrenceTrackerDataProvider;
        private int _alertRuleID;
        private AlertOccurrenceThresholdDefinition _occurrenceDefinition;
        /// <summary>
        /// Start of the current round of NumberOfOccurrences entries. One field serves every object
        /// ID in this tracker, so it reflects whichever object was updated last, and it is null
        /// after a recalculation found an empty queue.
        /// </summary>
        private OccurrenceInstance _firstOccurrenaceInRound;
        /// <summary>
        /// Queue per object ID with the oldest entry at the front; the dictionary also serves as
        /// the instance lock.
        /// </summary>
        private Dictionary<int, Queue<OccurrenceInstance>> _occurrences;
        /// <summary>
        /// Static, so it serializes tracking and purging across all OccurrenceTracker instances,
        /// not just this one.
        /// </summary>
        private static object TrackAndCheckThresholdInProgressLock = new object();
        public OccurrenceTracker(int alertRuleID, AlertOccurrenceThresholdDefinition occurrenceDefinition, IOccurrenceTrackerDataProvider occurrenceTrackerDataProvider)
        {
            if (occurrenceDefinition == null)
                throw new ArgumentNullException("occurrenceDefinition", string.Format("Cannot be null. Context - AlertRuleID: {0}", alertRuleID));

            if (occurrenceTrackerDataProvider == null)
                throw new ArgumentNullException("occurrenceTrackerDataProvider", string.Format("Cannot be null. Context - AlertRuleID: {0}", alertRuleID));

            _occurrences = new Dictionary<int, Queue<OccurrenceInstance>>();
            _occurrenceDefinition = occurrenceDefinition;
            _occurrenceTrackerDataProvider = occurrenceTrackerDataProvider;
            _alertRuleID = alertRuleID;
        }

        /// <summary>
        /// Keeps the supplied dictionary itself rather than a copy, so the caller's map is the one
        /// that gets locked and changed; it replaces the empty map set by the chained constructor.
        /// </summary>
        public OccurrenceTracker(int alertRuleID, AlertOccurrenceThresholdDefinition occurrenceDefinition, Dictionary<int, Queue<OccurrenceInstance>> occurrences, IOccurrenceTrackerDataProvider occurrenceTrackerDataProvider) :
            this (alertRuleID, occurrenceDefinition, occurrenceTrackerDataProvider)
        {
            if (occurrences == null)
                throw new ArgumentNullException("occurrences", string.Format("Cannot be null. Context - AlertRuleID: {0}", alertRuleID));

            _occurrences = occurrences;
        }

        /// <summary>
        /// Divides the number of queue entries, not the sum of their weights, by the threshold.
        /// With NumberOfOccurrences 3, queues of 0, 3 or 6 entries give true. An unknown object ID
        /// makes the dictionary indexer throw KeyNotFoundException, and the method takes no lock of
        /// its own.
        /// </summary>
        public bool IsNumberOfOccurrencesIsMultipleOfThreshold(int objectID)
        {
            return (_occurrences[objectID].Count % _occurrenceDefinition.NumberOfOccurrences == 0);
        }

        /// <summary>
        /// Runs the tracking overload and then reports whether the queue length, after the new
        /// entry and any removals, is a whole number of rounds. When the threshold is met and a
        /// round start is known, that round start replaces the queue front as the result's
        /// FirstOccurrence. The locks are reentrant, so the nested call takes them again without
        /// blocking.
        /// </summary>
        public CheckThresholdResult TrackAndCheckThreshold(int objectID, OccurrenceInstance occurrence, out bool isMultipleOfThreshold)
        {
            isMultipleOfThreshold = false;
            lock (TrackAndCheckThresholdInProgressLock)
                lock (_occurrences)
                {
                    CheckThresholdResult result = TrackAndCheckThreshold(objectID, occurrence);
                    isMultipleOfThreshold = IsNumberOfOccurrencesIsMultipleOfThreshold(objectID);

                    if (result != null)
                    {
                        if (_firstOccurrenaceInRound != null)
                        {
                            result.SetFirstOccurrence(_firstOccurrenaceInRound.DataObservedDateTimeInUTC);
                        }
                    }

                    return result;
                }
        }

        public CheckThresholdResult TrackAndCheckThreshold(int objectID, OccurrenceInstance occurrence)
        {
            if (occurrence == null)
                throw new ArgumentNullException("occurrence", string.Format("Occurrence was null and this is not allowed. AlertRuleID: {0}, ObjectID: {1}", _alertRuleID, objectID));

            if (_logger.IsDebugEnabled)
                _logger.DebugFormat("Entering - AlertRuleID: {0}, ObjectID: {1}, OccurrenceData: {2}", _alertRuleID, objectID, occurrence.ToString());

            CheckThresholdResult result = null;

            lock (TrackAndCheckThresholdInProgressLock)
                lock (_occurrences)
                {
                    // The queue must exist before ValidateDataOutOfSequence runs, because it
                    // throws for an unknown object ID.
                    if (!_occurrences.ContainsKey(objectID))
                    {
                        Queue<OccurrenceInstance> occurrencesQueue = new Queue<OccurrenceInstance>();
                        _occurrences.Add(objectID, occurrencesQueue);
                    }

                    // Refuses an occurrence older than the newest queued one, after wiping that
                    // object's data; an equal timestamp passes.
                    ValidateDataOutOfSequence(objectID, occurrence.DataObservedDateTimeInUTC);

                    if (_occurrences[objectID].Count >= MaxQueueItemCountSafetyLimit)
                    {
                        var queueOverloadedException = new MaxOccurrenceQueueException(_alertRuleID, MaxQueueItemCountSafetyLimit, objectID);
                        _logger.Error(queueOverloadedException);
                        _occurrences[objectID].Clear();
                        _occurrenceTrackerDataProvider.DeleteOccurrences(_alertRuleID, objectID);
                        throw queueOverloadedException;
                    }

                    // Checked before Enqueue: a queue length that is a whole number of rounds,
                    // including an empty queue, makes this occurrence open a new round. With
                    // threshold 3 and 3 entries queued, the fourth becomes the round start.
                    if (IsNumberOfOccurrencesIsMultipleOfThreshold(objectID))
                    {
                        _firstOccurrenaceInRound = occurrence;
                    }
                    _occurrences[objectID].Enqueue(occurrence);
                    // Saved by tick count and weight, so storage holds the same entry as the
                    // queue.
                    _occurrenceTrackerDataProvider.InsertOccurrence(_alertRuleID, objectID, occurrence.DataObservedDateTimeInUTC.Ticks, occurrence.CountOfDistinctData);


                    // Uses the new occurrence's time as the end of the window, since the sequence
                    // check made it the latest entry.
                    RemoveObsoleteOccurrences(objectID, occurrence.DataObservedDateTimeInUTC);

                    // Met when the weights inside the window add up to at least
                    // NumberOfOccurrences: with threshold 5 and weights 2, 1 and 3, the sum is 6
                    // and a result is returned.
                    if (IfEnoughOccurrencesExist(objectID, occurrence.DataObservedDateTimeInUTC))
                    {
                        result = new CheckThresholdResult(_occurrences[objectID].First().DataObservedDateTimeInUTC, _occurrences[objectID].Last().DataObservedDateTimeInUTC, _occurrenceDefinition);
                    }
                }

            return result;
        }

        /// <summary>
        /// The window starts at the latest time minus OccurrencesWithinPeriod. With a 10-minute
        /// period and a latest time of 12:30, the cutoff is 12:20, so an entry at 12:15 is removed
        /// while entries at 12:20 and later stay.
        /// </summary>
        public void RemoveObsoleteOccurrences(int objectID, DateTime latestOccurrenceTimeInUTC)
        {
            var delegateRoundCutOffTimeEndOfRoundThreshold = latestOccurrenceTimeInUTC - _occurrenceDefinition.OccurrencesWithinPeriod;
            // Counts weights at or after the cutoff, not before it. During tracking, the entry
            // just added lies at the window end, so with a non-negative period the trimming and
            // the round-start recalculation run on every call.
            if (GetOccurrenceCount(objectID, delegateRoundCutOffTimeEndOfRoundThreshold) > 0)
            {
                DequeueOccurrences(objectID, delegateRoundCutOffTimeEndOfRoundThreshold);
                UpdateFirstOccurrenceInRound(objectID);
            }
        }

        /// <summary>
        /// Groups the queue from its front into rounds of NumberOfOccurrences and picks the first
        /// entry of the last group, full or partial. With threshold 3, 7 entries give offset 1 and
        /// index 6; 6 entries give offset 0 and index 6 - 3 = 3; 2 entries give index 0.
        /// </summary>
        private void UpdateFirstOccurrenceInRound(int objectID)
        {
            var myQueue = _occurrences[objectID];

            if (myQueue.Count == 0)
            {
                _firstOccurrenaceInRound = null;
                return;
            }

            // Bring the queue to the latest round
            var startOfCurrentRoundQueue = myQueue as IEnumerable<OccurrenceInstance>;
            var queueOffset = myQueue.Count % _occurrenceDefinition.NumberOfOccurrences;
            var queueOffsetForLatestRound = myQueue.Count - queueOffset;
            if (queueOffset == 0)
            {
                queueOffsetForLatestRound -= _occurrenceDefinition.NumberOfOccurrences;
            }
            var adjustedOffset = queueOffsetForLatestRound + 1;

            var enumerator = startOfCurrentRoundQueue.GetEnumerator();
            // MoveNext runs target + 1 times, so Current lands on zero-based index target; the
            // target is always below Count, so each move succeeds.
            for (int i = 0; i < adjustedOffset; i++)
            {
                enumerator.MoveNext();
            }

            _firstOccurrenaceInRound = enumerator.Current;
        }

        /// <summary>
        /// Sums CountOfDistinctData rather than counting entries, so one instance with weight 4
        /// counts as four occurrences.
        /// </summary>
        public bool IfEnoughOccurrencesExist(int objectID, DateTime latestOccurrenceTimeInUTC)
        {
            var delegateRoundCutOffTimeEndOfRoundThreshold = latestOccurrenceTimeInUTC - _occurrenceDefinition.OccurrencesWithinPeriod;
            var distinctCount = GetOccurrenceCount(objectID, delegateRoundCutOffTimeEndOfRoundThreshold);

            return distinctCount >= _occurrenceDefinition.NumberOfOccurrences;
        }

        /// <summary>
        /// Counts the entries before the cutoff, dequeues that many from the front, deletes the
        /// matching stored rows and returns the in-memory count. Removing from the front is right
        /// only because the sequence check keeps each queue in ascending time order.
        /// </summary>
        private int DequeueOccurrences(int objectID, DateTime cutoffTime)
        {
            int countOutsideCutOffTime = 0;
            int numOfRowsDeleted = 0;

            lock (_occurrences)
            {
                if (!_occurrences.ContainsKey(objectID))
                {
                    const string MessageTemplate = "DequeueOccurrences called and the objectID provided doesn't exist in the _occurrences. ObjectID: {0}, CutoffTime: {1}";
                    var exception = new Exception(string.Format(MessageTemplate, objectID, cutoffTime));
                    _logger.Error(exception);
                    throw exception;
                }

                // Pull aggregate count without trying to dequeue from the actual list.
                countOutsideCutOffTime = _occurrences[objectID].Where(t => t.DataObservedDateTimeInUTC < cutoffTime).Count();

                if (countOutsideCutOffTime > _occurrences[objectID].Count)
                {
                    const string MessageTemplate = "Number of items to remove from memory exceeds that of the queue. ObjectID: {0}, CutOffTime: {1}, countOutsideCutOffTime: {2}, _occurrences[objectID].Count: {3}";
                    var exception = new Exception(string.Format(
                        MessageTemplate,
                        objectID,
                        cutoffTime,
                        countOutsideCutOffTime,
                        _occurrences.Count));

                    _logger.Error(exception);
                    throw exception;
                }

                // Each pass checks the front entry before removing it. A front entry later than
                // the cutoff means older entries sit behind newer ones, so the method throws
                // before the storage delete runs.
                for (int i = countOutsideCutOffTime; i > 0; i--)
                {
                    if (_occurrences[objectID].First().DataObservedDateTimeInUTC > cutoffTime)
                    {
                        const string MessageTemplate = "EventTimeWritten > cutoff time and is expected to be deleted. Queue is in a bad state! ObjectID: {3}, CutOffTime: {0}, Last Queue Data Observed: {1}, QueueSize: {2}";
                        var queueErrorException = new Exception(string.Format(MessageTemplate, cutoffTime, _occurrences[objectID].First().DataObservedDateTimeInUTC, _occurrences[objectID].Count, objectID));
                        _logger.Error(queueErrorException);

                        throw queueErrorException;
                    }
                    _occurrences[objectID].Dequeue();
                }

                // The storage delete is keyed by the cutoff in ticks, the same unit
                // InsertOccurrence stored.
                numOfRowsDeleted = _occurrenceTrackerDataProvider.DeleteOccurrences(_alertRuleID, objectID, cutoffTime.Ticks);
            }

            if (_logger.IsDebugEnabled)
            {
                _logger.DebugFormat("Dequeue: AlertRuleID: {0}, ObjectID: {1}, CutOffTimeParam: {2}, InMemoryCountToRemove: {3}, DBRowsDeleted: {4}", _alertRuleID, objectID, cutoffTime, countOutsideCutOffTime, numOfRowsDeleted);
            }

            return countOutsideCutOffTime;
        }

        /// <summary>
        /// Returns the total weight of all queued entries for the object, not the entry count, and
        /// 0 for an unknown object ID.
        /// </summary>
        public int GetOccurrenceCount(int objectID)
        {
            return GetOccurrenceCount(objectID, default(DateTime?));
        }

        private int GetOccurrenceCount(int objectID, DateTime? dateTimeCutOff = default(DateTime?))
        {
            lock (_occurrences)
            {
                if (_occurrences.ContainsKey(objectID))
                {
                    int sumOfDistinctCounts = 0;
                    foreach (var occurrence in _occurrences[objectID])
                    {
                        if (dateTimeCutOff.HasValue && occurrence.DataObservedDateTimeInUTC < dateTimeCutOff)
                            continue;
                        sumOfDistinctCounts += occurrence.CountOfDistinctData;
                    }

                    return sumOfDistinctCounts;
                }
                return 0;
            }
        }

        private void ValidateDataOutOfSequence(int objectID, DateTime timeEntryToCheckAgainstQueue)
        {
            if (!_occurrences.ContainsKey(objectID))
            {
                var queueMissingException = new Exception(string.Format("Expected object was not found in the occurrence tracker. ObjectID: {0}, TimeOfEntryToCheckAgainst: {1}", objectID, timeEntryToCheckAgainstQueue));
                _logger.Error(queueMissingException);
                throw queueMissingException;
            }

            if (_occurrences[objectID].Count < 1)
                return;

            var latestAlertTimeInQueue = _occurrences[objectID].Last().DataObservedDateTimeInUTC;

            // Only the back entry is compared, because the queue is kept in ascending order. The
            // refused occurrence is never added, so tracking for the object starts over on the
            // next call.
            if (latestAlertTimeInQueue > timeEntryToCheckAgainstQueue)
            {
                // Wipe data for the object in memory and storage because the new data is older than what is tracked
                _occurrences[objectID].Clear();
                _occurrenceTrackerDataProvider.DeleteOccurrences(_alertRuleID, objectID);
                var exception = new OccurrenceOutOfSequenceException(objectID, latestAlertTimeInQueue, timeEntryToCheckAgainstQueue);
                _logger.Warn(exception);
                throw exception;
            }
        }

        /// <summary>
        /// Clears storage for the whole alert rule and then every in-memory queue, holding both
        /// locks so no tracking or counting call runs in between.
        /// </summary>
        public void PurgeOccurrenceData()
        {
            lock (TrackAndCheckThresholdInProgressLock)
            {
                lock (_occurrences)
                {
                    if (_logger.IsDebugEnabled)
                        _logger.DebugFormat("Within PurgeData lock for Tracker: {0}, Occurrence Definition: {1}", ToString(), _occurrenceDefinition.ToString());
                    _occurrenceTrackerDataProvider.PurgeOccurrenceData(_alertRuleID);
                    _occurrences.Clear();
                }
            }
            if (_logger.IsDebugEnabled)
                _logger.DebugFormat("Completed PurgeData for Tracker: {0}", ToString());
        }

        /// <summary>
        /// Removes the object's key and queue and deletes all of its stored rows. Unlike the
        /// private overload it takes no cutoff, throws for an unknown object ID and takes only the
        /// dictionary lock.
        /// </summary>
        public void DequeueOccurrences(int objectID)
        {
            lock (_occurrences)
            {
                if (!_occurrences.ContainsKey(objectID))
                {
                    var exception = new Exception(string.Format("DequeueOccurrences for {0} object called and the objectID provided doesn't exist in the _occurrences.", objectID));
                    _logger.Error(exception);
                    throw exception;
                }
                _occurrences.Remove(objectID);
                _occurrenceTrackerDataProvider.DeleteOccurrences(_alertRuleID, objectID);
                _logger.Debug(string.Format("Dequeue: AlertRuleID: {0}, ObjectID: {1}", _alertRuleID, objectID));
            }
        }

        public override string ToString()
        {
            return string.Format("[AlertRuleID: {0}; Occurrences.Count: {1}]", _alertRuleID, _occurrences.Count);
        }

        /// <summary>
        /// Time span of the queued occurrences that met the threshold, together with the definition
        /// that was met.
        /// </summary>
        public class CheckThresholdResult
        {
            public readonly AlertOccurrenceThresholdDefinition Definition;

            public CheckThresholdResult(DateTime firstOccurrence, DateTime lastOccurrence, AlertOccurrenceThresholdDefinition definition)
            {
                FirstOccurrence = firstOccurrence;
                LastOccurrence = lastOccurrence;
                Definition = definition;
            }

            public DateTime FirstOccurrence { get; private set; }

            public DateTime LastOccurrence { get; private set; }

            public string AlertDetailsStringFromEvent { get; set; }

            /// <summary>
            /// Lets the tracker move the start to the beginning of the current round after the
            /// result is built.
            /// </summary>
            public void SetFirstOccurrence(DateTime firstOccurrence)
            {
                FirstOccurrence = firstOccurrence;
            }

            public override string ToString()
            {
                return string.Format("[FirstOccurrence: {0}; LastOccurrence: {1}]", FirstOccurrence.ToString("o"), LastOccurrence.ToString("o"));
            }
        }

        /// <summary>
        /// One observation at a UTC time that may stand for several occurrences; its weight is what
        /// the threshold sums.
        /// </summary>
        public class OccurrenceInstance
        {
            public OccurrenceInstance(DateTime dataObservedDateTimeInUTC, int countOfDistinctData)
            {
                // Weights of zero or below are refused, so every queued entry adds at least 1 to
                // the sums.
                if (countOfDistinctData <= 0)
                    throw new ArgumentException(string.Format("Data point count cannot be <= 0. CountProvided: {0}", countOfDistinctData), "countOfDistinctData");

                DataObservedDateTimeInUTC = dataObservedDateTimeInUTC;
                CountOfDistinctData = countOfDistinctData;
            }

            public DateTime DataObservedDateTimeInUTC { get; private set; }

            /// <summary>
            /// The number of distinct occurrences represented by this instance at its observation time.
            /// </summary>
            public int CountOfDistinctData { get; private set; }

            public override string ToString()
            {
                return string.Format("[DataObservedDateTime: {0}; Count: {1}]", DataObservedDateTimeInUTC.ToString("o"), CountOfDistinctData);
            }
        }
    }

    /// <summary>
    /// Thrown after the object's queued and stored occurrences were wiped; it carries the newest
    /// tracked time and the older time that was refused.
    /// </summary>
    public class OccurrenceOutOfSequenceException : Exception
    {
        public OccurrenceOutOfSequenceException(int objectID, DateTime latestOccurrenceDataPoint, DateTime dataPointTimeOutOfSequence)
        {
            ObjectID = objectID;
            LatestOccurrenceDataPoint = latestOccurrenceDataPoint;
            DataPointTimeOutOfSequence = dataPointTimeOutOfSequence;
        }

        public int ObjectID { get; private set; }
        public DateTime LatestOccurrenceDataPoint { get; private set; }
        public DateTime DataPointTimeOutOfSequence { get; private set; }

        public override string ToString()
        {
            return string.Format("Exception:{0}, Message: Tracked data had a more recent timestamp than data provided to be tracked. [ObjectID: {1}; LatestOccurrenceDataPoint: {2}; DataPointTimeOutOfSequence: {3}]", base.ToString(), ObjectID, LatestOccurrenceDataPoint.ToString("o"), DataPointTimeOutOfSequence.ToString("o"));
        }
    }

    /// <summary>
    /// Thrown after an object's queue reached the safety limit and its data was cleared.
    /// </summary>
    public class MaxOccurrenceQueueException : Exception
    {
        public MaxOccurrenceQueueException(int alertRuleID, int maxOccurrenceCountLimit, int objectID)
        {
            AlertRuleID = alertRuleID;
            MaxOccurrenceCountLimit = maxOccurrenceCountLimit;
            ObjectID = objectID;
        }

        public int AlertRuleID { get; private set; }
        public int MaxOccurrenceCountLimit { get; private set; }
        public int ObjectID { get; private set; }
        /// <summary>
        /// Builds the text from ToString, so the rule, limit and object appear wherever Message is
        /// logged.
        /// </summary>
        public override string Message
        {
            get { return string.Format("This should not happen as this exception indicates that the max occurrence queue has been reached. Details: {0}", ToString()); }
        }

        public override string ToString()
        {
            return string.Format("[AlertRuleID: {0}; MaxOccurrenceCountLimit: {1}; ObjectID: {2}]", AlertRuleID, MaxOccurrenceCountLimit, ObjectID);
        }
    }
}
