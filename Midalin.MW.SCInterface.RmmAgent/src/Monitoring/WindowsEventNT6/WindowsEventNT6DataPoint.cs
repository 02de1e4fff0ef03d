using LANRITOR.Common.WindowsEvent;
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Monitoring.WindowsEventNT6
{
    /// <summary>
    /// Sorts by the event's TimeWritten through DataPoint.CompareTo; the device fields and Count
    /// play no part in ordering.
    /// </summary>
    [Serializable()]
    public class WindowsEventNT6DataPoint : IComparable<WindowsEventNT6DataPoint>, IComparable
    {
        public WindowsEventNT6DataPoint(Guid deviceGuid, int deviceID, DataPoint dataPoint)
        {
            DeviceGuid = deviceGuid;
            DeviceID = deviceID;
            EventData = dataPoint;
            // A new point stands for a single occurrence; the copy constructor below sets an
            // aggregated count.
            Count = 1;
        }

        /// <summary>
        /// Shares the same DataPoint instance rather than copying it, and replaces only Count.
        /// </summary>
        public WindowsEventNT6DataPoint(WindowsEventNT6DataPoint data, int count) : this(data.DeviceGuid, data.DeviceID, data.EventData)
        {
            Count = count;
        }

        public Guid DeviceGuid { get; set; }
        public int DeviceID { get; set; }
        public DataPoint EventData { get; set; }
        public int Count { get; set; }

        /// <summary>
        /// Compares the current WindowsEventNT6DataPoint with another WindowsEventNT6DataPoint and indicates
        /// whether the EventData of the current instance precedes, follows, 
        /// or occurs in the same position in the sort order as the EventData of the other WindowsEventNT6DataPoint instance.
        /// </summary>
        /// <param name="other"> A WindowsEventNT6DataPoint to compare with. </param>
        /// <returns>
        /// A signed integer that indicates the relative values of this instance and obj.
        /// Less than zero: This instance precedes obj in the sort order.
        /// Zero: This instance occurs in the same position in the sort order as obj.
        /// Greater than zero: 	This instance follows obj in the sort order.
        ///
        /// Note: A null argument is considered to be less than any instance.
        /// </returns>
        public int CompareTo(WindowsEventNT6DataPoint other)
        {
            // Null arguments and points with no EventData sort before points that have EventData;
            // two points with no EventData compare as equal.
            if (other == null)
            {
                return 1;
            }

            if (other.EventData == null)
            {
                return EventData == null ? 0 : 1;
            }

            if (EventData == null)
            {
                return -1;
            }

            return EventData.CompareTo(other.EventData);
        }


        /// <summary>
        /// Non-generic form for untyped sorting; any type other than WindowsEventNT6DataPoint
        /// throws instead of returning an order.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }
            else if (obj is WindowsEventNT6DataPoint)
            {
                return CompareTo((WindowsEventNT6DataPoint)obj);
            }
            else
            {
                throw new ArgumentException("Object provided is not a WindowsEventNT6DataPoint");
            }
        }

        /// <summary>
        /// Represents all the data that makes a Windows Event NT6 data point as transported from the Device to the SC server.
        /// </summary>
        [Serializable()]
        public class DataPoint : IComparable<DataPoint>, IComparable
        {
            /// <summary>
            /// The constructor without recordID leaves RecordID null.
            /// </summary>
            public DataPoint(DateTime timeWritten, string log, string source, int eventID, string message, short level, MWWindowsEventCollectionMethod mwCollectionMethod)
            {
                TimeWritten = timeWritten;
                Log = log;
                Source = source;
                EventID = eventID;
                Message = message;
                Level = level;
                MWCollectionMethod = mwCollectionMethod;
            }

            public DataPoint(DateTime timeWritten, string log, string source, int eventID, string message, short level, MWWindowsEventCollectionMethod mwCollectionMethod, long? recordID)
                : this(timeWritten, log, source, eventID, message, level, mwCollectionMethod)
            {
                RecordID = recordID;
            }

            public DateTime TimeWritten { get; set; }
            public string Log { get; set; }
            public string Source { get; set; }
            public int EventID { get; set; }
            public string Message { get; set; }
            public short Level { get; set; }
            public MWWindowsEventCollectionMethod MWCollectionMethod { get; set; }
            public long? RecordID { get; set; }

            /// <summary>
            /// Orders only by TimeWritten. Two events with the same time compare as equal whatever
            /// their log, source or ID.
            /// </summary>
            public int CompareTo(DataPoint other)
            {
                if (other == null)
                {
                    return 1;
                }

                return TimeWritten.CompareTo(other.TimeWritten);
            }

            /// <summary>
            /// Any other type throws ArgumentException; null sorts before this instance.
            /// </summary>
            public int CompareTo(object obj)
            {
                if (obj == null)
                {
                    return 1;
                }
                else if (obj is DataPoint)
                {
                    return CompareTo((DataPoint)obj);
                }
                else
                {
                    throw new ArgumentException("Object provided is not a WindowsEventNT6DataPoint.DataPoint");
                }
            }
        }
    }
}
