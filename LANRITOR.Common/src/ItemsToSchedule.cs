/*
 * Spreads recurring work items so their start times land on distinct points of a 30-second grid
 * anchored at a seed time. Schedule sorts the items by period. Each item whose period is exactly
 * 30 seconds takes the next bisection point of the 30-second window. Items of any other period
 * form one group per period, which shares one bisection point and fills the period's 30-second
 * slots in turn. The count of used points and the per-period groups persist across Schedule calls,
 * under a lock, until Reset reseeds them. Each returned value is a delay from now.
 */
using System;
using System.Collections.Generic;

namespace LANRITOR.Common
{
    /// <summary>
    /// Pairs a work object with its recurrence period; Schedule uses the period rounded to whole
    /// seconds.
    /// </summary>
    public class ItemToSchedule
    {
        public Object Object
        {
            get;
            set;
        }
        public TimeSpan TimeSpan
        {
            get;
            set;
        }

        public ItemToSchedule(object obj, TimeSpan timeSpan)
        {
            Object = obj;
            TimeSpan = timeSpan;
        }
    }

    /// <summary>
    /// Staggering strategy class
    /// This class will offset objects by approximately 2 seconds
    /// There are 2 levels.  Level 1 guarantees 2 second offsets.  This is for objects scheduled at 1 minute intervals
    /// For objcts scheduled at 2 minute intervals or greater, Level 2 is used
    /// 
    /// Level 2 will search for empty 1 minute intervals.  If there are none left a new base (level 1) interval will be created
    /// </summary>

    public class StaggeringStrategy : IComparer<ItemToSchedule>
    {
        /// <summary>
        /// Width in seconds of the base slot; periods equal to it take the level 1 path, and other
        /// periods are cut into slots of this width.
        /// </summary>
        private const double SHORTEST_INTERVAL = 30.0;            
        /// <summary>
        /// Anchor of the 30-second grid; set at construction and again by Reset.
        /// </summary>
        private DateTime SeedDate;

        /// <summary>
        /// Count of bisection points of the base slot handed out so far; it only grows until Reset,
        /// so each level 1 item and each new or full level 2 group gets a fresh point.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// Per-period group state, keyed by the period in whole seconds.
        /// </summary>
        private Dictionary<Int32, Interval> intervals;
        private object thisLock = new object();
        
        public StaggeringStrategy()
        {
            SeedDate = DateTime.UtcNow;
            intervals = new Dictionary<int, Interval>();
            currentIndex = 0;
        }

        private double GetOffsetInterval(Int32 index)
        {            
            return GetOffsetInterval(SHORTEST_INTERVAL, index);
        }

        /// <summary>
        /// Starts at half of shortInterval and walks the bits of index below its highest set bit,
        /// adding a quarter, then an eighth and so on for each 1 bit and subtracting them for each
        /// 0 bit, so each new index falls into a gap left by earlier ones. With 30: index 1 gives
        /// 15, 2 gives 7.5, 3 gives 22.5, 4 gives 3.75 and 5 gives 18.75. Index must be at least 1,
        /// since the logarithm of 0 is negative infinity and Convert.ToInt32 throws an
        /// OverflowException on it.
        /// </summary>
        private static double GetOffsetInterval(double shortInterval, Int32 index)
        {
            System.Collections.BitArray bitArray = new System.Collections.BitArray(new int[] { index });
            int degree = Convert.ToInt32(Math.Floor(Math.Log(index, 2.0)));
            var derivedIndex = (shortInterval / 2.0);

            for (int i = 0; i < degree; i++)
            {
                if (!bitArray[i])
                {
                    derivedIndex -= shortInterval / (Math.Pow(2.0, (double)(i + 2)));
                }
                else
                {
                    derivedIndex += (shortInterval / (Math.Pow(2.0, (double)(i + 2))));
                }
            }

            return derivedIndex;
        }

        public void AddItemToSchedule(Object obj, TimeSpan recurringInterval)
        {
        }

        public Dictionary<Object, TimeSpan> Schedule(ItemsToSchedule items)
        {
            Dictionary<Object, TimeSpan> result = new Dictionary<object, TimeSpan>();

            lock (thisLock)
            {
                // Sorting by period, then by hash code, keeps items of one period next to each
                // other, so they fill that period's slots in turn.
                items.Items.Sort(this);

                foreach (var item in items.Items)
                {
                    double offsetInterval;

                    Int32 intervalInSeconds = Convert.ToInt32(item.TimeSpan.TotalSeconds);

                    if (intervalInSeconds == SHORTEST_INTERVAL) //level 1
                    {
                        // Incremented before use, so the first index is 1, which GetOffsetInterval
                        // requires.
                        currentIndex++;

                        //derive interval
                        offsetInterval = GetOffsetInterval(currentIndex);

                        //calculate base
                        Int32 totalSeconds = Convert.ToInt32(DateTime.UtcNow.Subtract(SeedDate).TotalSeconds);
                        // Convert.ToInt32 rounds the slot count to the nearest whole number rather
                        // than down, and adding one moves to a later slot. At 44 seconds after the
                        // seed, 1.47 becomes 1, giving slot 2 at seed plus 60 seconds. At 46
                        // seconds, 1.53 becomes 2, giving slot 3 at seed plus 90 seconds.
                        int baseInterval = Convert.ToInt32(totalSeconds / SHORTEST_INTERVAL) + 1;                        

                        //add 
                        result.Add(item.Object, (SeedDate + TimeSpan.FromSeconds(baseInterval * SHORTEST_INTERVAL + offsetInterval) - DateTime.UtcNow));

                    }
                    else //level 2
                    {                        
                        Interval current = null;
                        if (!intervals.TryGetValue(intervalInSeconds, out current))
                        {
                            // A period seen for the first time gets its own new bisection point of
                            // the base slot and starts at its first sub-slot.
                            current = new Interval(intervalInSeconds);
                            intervals.Add(intervalInSeconds, current);
                            currentIndex++;
                            current.CurrentShortestIntervalIndex = currentIndex;
                            current.NextIntervalIndexToOccupy = 1;
                        }

                        // Once every 30-second slot of the period is used (four of them for 120
                        // seconds), the group takes a fresh bisection point and starts over at
                        // slot 1.
                        if (current.NextIntervalIndexToOccupy > (intervalInSeconds / SHORTEST_INTERVAL))
                        {
                            //create new level 1 offset
                            currentIndex++;
                            current.CurrentShortestIntervalIndex = currentIndex;
                            current.NextIntervalIndexToOccupy = 1;
                        }

                        //derive interval
                        offsetInterval = GetOffsetInterval(current.CurrentShortestIntervalIndex);

                        //add offset after             
                        offsetInterval += (current.GetNextOffsetIntervalID() * SHORTEST_INTERVAL);               

                        // Advanced only after the lookup, so GetNextOffsetIntervalID used the
                        // current item's index.
                        current.NextIntervalIndexToOccupy++;
                        //calculate base
                        Int32 totalSeconds = Convert.ToInt32(DateTime.UtcNow.Subtract(SeedDate).TotalSeconds);                        
                        int baseInterval = Convert.ToInt32(totalSeconds / SHORTEST_INTERVAL) + 1;                        

                        // The value is a delay from now, not an absolute time; Dictionary.Add
                        // throws if the same object appears twice among the items.
                        result.Add(item.Object, (SeedDate + TimeSpan.FromSeconds(baseInterval * SHORTEST_INTERVAL + offsetInterval) - DateTime.UtcNow));

                    }
                }
            }           

            return result;
        }

        /// <summary>
        /// Orders by period and breaks ties between equal periods by the objects' hash codes;
        /// objects with equal hashes compare as 0.
        /// </summary>
        public Int32 Compare(ItemToSchedule x, ItemToSchedule y)
        {
            //timespans are the same, hashcodes will be the same then
            //not completely robust but should be sufficient 99.999999999% of the time.
            if (x.TimeSpan == y.TimeSpan)
            {
                return x.Object.GetHashCode().CompareTo(y.Object.GetHashCode());
            }
            else
            {
                return x.TimeSpan.CompareTo(y.TimeSpan);
            }
        }

        /// <summary>
        /// Restarts the grid at the current time and drops all handed-out points and period groups,
        /// under the same lock as Schedule.
        /// </summary>
        public void Reset()
        {
            lock (thisLock)
            {
                SeedDate = DateTime.UtcNow;
                intervals = new Dictionary<int, Interval>();
                currentIndex = 0;
            }
        }

        /// <summary>
        /// One period's group: which bisection point of the base slot it uses and which of its
        /// 30-second slots comes next.
        /// </summary>
        private class Interval
        {
            private Int32 intervalInSeconds;
            private Int32 nextInternvalIndexToOccupy;
            private Int32 currentShortestIntervalIndex;
            private List<double> indexes;

            public Int32 IntervalInSeconds
            {
                get { return intervalInSeconds; }
                set { intervalInSeconds = value; }
            }

            public Int32 NextIntervalIndexToOccupy
            {
                get { return nextInternvalIndexToOccupy; }
                set { nextInternvalIndexToOccupy = value; }
            }

            public Int32 CurrentShortestIntervalIndex
            {
                get { return currentShortestIntervalIndex; }
                set { currentShortestIntervalIndex = value; }
            }


            /// <summary>
            /// Precomputes the bisection points of the whole period for indexes 1 up to the slot
            /// count and sorts them, so a point's position in the list is its slot number.
            /// </summary>
            public Interval(Int32 intervalInSeconds)
            {
                this.intervalInSeconds = intervalInSeconds;
                indexes = new List<double>();
                Int32 maxIndex = Convert.ToInt32(this.IntervalInSeconds / SHORTEST_INTERVAL);
                for (Int32 i = 1; i <= maxIndex; i++)
                {
                    indexes.Add(StaggeringStrategy.GetOffsetInterval((double)this.IntervalInSeconds, i));
                }

                indexes.Sort();

                NextIntervalIndexToOccupy = 1;
            }

            /// <summary>
            /// Maps the next index to the slot number of its bisection point. For 120 seconds the
            /// points are 60, 30, 90 and 15, sorted to 15, 30, 60 and 90. Indexes 1 to 4 therefore
            /// give slots 2, 1, 3 and 0, which Schedule turns into 60, 30, 90 and 0 seconds after
            /// the group's offset.
            /// </summary>
            public Int32 GetNextOffsetIntervalID()
            {
                return indexes.IndexOf(StaggeringStrategy.GetOffsetInterval(this.IntervalInSeconds, this.NextIntervalIndexToOccupy));
            }
        }
    }
}
