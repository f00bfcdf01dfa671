namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    using System.Collections.Generic;

    /// <summary>
    /// Manages a spatial index of TDF data block entries for efficient time-range queries
    /// without loading all data into memory.
    /// </summary>
    public class TdfTimeIndex
    {
        private readonly List<TdfBlockEntry> _entries = new List<TdfBlockEntry>();
        /// <summary>
        /// Guards the entry list and the running point count so readers see both in step while live
        /// blocks are added.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Running total kept on add so the count needs no pass over the entries.
        /// </summary>
        private long _totalPointCount;

        /// <summary>
        /// Gets the total number of indexed data points.
        /// </summary>
        public long TotalPointCount
        {
            get
            {
                lock (_lock)
                {
                    return _totalPointCount;
                }
            }
        }

        /// <summary>
        /// Gets the number of indexed block entries.
        /// </summary>
        public int EntryCount
        {
            get
            {
                lock (_lock)
                {
                    return _entries.Count;
                }
            }
        }

        /// <summary>
        /// Adds a block entry to the index.
        /// </summary>
        /// <param name="entry">The block entry to add.</param>
        public void AddEntry(TdfBlockEntry entry)
        {
            lock (_lock)
            {
                _entries.Add(entry);
                _totalPointCount += entry.PointCount;
            }
        }

        /// <summary>
        /// Gets a block entry by index.
        /// </summary>
        /// <param name="index">Zero-based index of the entry.</param>
        /// <returns>The block entry at the specified index.</returns>
        public TdfBlockEntry GetEntry(int index)
        {
            lock (_lock)
            {
                return _entries[index];
            }
        }

        /// <summary>
        /// Finds all block entries that overlap the given time range (in seconds).
        /// </summary>
        /// <param name="startTimeSec">Start time in seconds.</param>
        /// <param name="endTimeSec">End time in seconds.</param>
        /// <returns>A tuple of (first matching entry index, last matching entry index), or (-1, -1) if none.</returns>
        public (int firstMatch, int lastMatch) FindEntriesForTimeRange(double startTimeSec, double endTimeSec)
        {
            lock (_lock)
            {
                if (_entries.Count == 0)
                {
                    return (-1, -1);
                }

                // Binary search for first overlapping entry
                var first = this.FindFirstOverlapping(startTimeSec);
                // -1 means every entry ends before the requested start.
                if (first < 0)
                {
                    return (-1, -1);
                }

                // Binary search for last overlapping entry (entries are sorted by time)
                var last = FindLastOverlapping(endTimeSec);
                // If the last entry that starts before the end comes before the first that ends
                // after the start, the range falls in a gap between blocks.
                if (last < first)
                {
                    return (-1, -1);
                }

                return (first, last);
            }
        }

        /// <summary>
        /// Gets the last indexed time value in seconds.
        /// </summary>
        public double LastTimeSec
        {
            get
            {
                lock (_lock)
                {
                    if (_entries.Count == 0)
                    {
                        return 0.0;
                    }

                    return _entries[_entries.Count - 1].EndTimeSec;
                }
            }
        }

        /// <summary>
        /// Gets the first indexed time value in seconds.
        /// </summary>
        public double FirstTimeSec
        {
            get
            {
                lock (_lock)
                {
                    if (_entries.Count == 0)
                    {
                        return 0.0;
                    }

                    return _entries[0].StartTimeSec;
                }
            }
        }

        /// <summary>
        /// Clears the index.
        /// </summary>
        public void Clear()
        {
            lock (_lock)
            {
                _entries.Clear();
                _totalPointCount = 0;
            }
        }

        /// <summary>
        /// Binary search to find the first entry whose EndTimeSec >= targetStartSec.
        /// </summary>
        private int FindFirstOverlapping(double targetStartSec)
        {
            var lo = 0;
            var hi = _entries.Count - 1;
            var result = -1;

            while (lo <= hi)
            {
                var mid = lo + ((hi - lo) / 2);
                // Moves left on a match, so the lowest qualifying index wins.
                if (_entries[mid].EndTimeSec >= targetStartSec)
                {
                    result = mid;
                    hi = mid - 1;
                }
                else
                {
                    lo = mid + 1;
                }
            }

            return result;
        }

        /// <summary>
        /// Binary search to find the last entry whose StartTimeSec &lt;= targetEndSec.
        /// </summary>
        private int FindLastOverlapping(double targetEndSec)
        {
            var lo = 0;
            var hi = _entries.Count - 1;
            var result = -1;

            while (lo <= hi)
            {
                var mid = lo + ((hi - lo) / 2);
                // Moves right on a match, so the highest qualifying index wins.
                if (_entries[mid].StartTimeSec <= targetEndSec)
                {
                    result = mid;
                    lo = mid + 1;
                }
                else
                {
                    hi = mid - 1;
                }
            }

            return result;
        }
    }
}
