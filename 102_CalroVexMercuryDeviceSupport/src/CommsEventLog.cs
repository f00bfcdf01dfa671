/*
 * Keeps the most recent communication events in a bounded in-memory queue and can also append each
 * one as a text line to a writer. Access to the queue and the writer is serialized by one lock
 * object.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    public class CommsEventLog : IMercuryInstrumentCommsLog
    {
        private readonly FixedSizedQueue<CommsEventItem> _events;
        private readonly object _key = new object();
        private StreamWriter _filestream;

        /// <summary>
        /// Construct a CommsEventLog with a given depth
        /// </summary>
        /// <param name="depth"></param>
        public CommsEventLog(StreamWriter fs = null, int depth = 1000)
        {
            _events = new FixedSizedQueue<CommsEventItem>(depth);
            _filestream = fs;
        }
        
        public int Count
        {
            get
            {
                lock (_key)
                {
                    return _events.Count;
                }
            }
        }
        public void Add(CommsEventItem item)
        {
            lock (_key)
            {
                CheckParameter.ForNull(item);

                // A clone is queued, so later changes the caller makes to item do not alter the
                // logged entry.
                _events.Enqueue(item.Clone() as CommsEventItem);

                if (_filestream != null)
                {
                    try
                    {
                        _filestream.WriteLine(item.ToString());
                        // Flushing after every line keeps the file current, at the cost of one
                        // flush per event.
                        _filestream.Flush();
                    }
                    catch (Exception)
                    {
                        // Any write failure turns off file logging for the rest of this log's
                        // life, while in-memory logging goes on.
                        _filestream = null;
                    }
                }
            }
        }
    }
}
