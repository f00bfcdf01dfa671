/*
 * Keeps the last 1000 lines of comms text in a fixed ring buffer behind one lock. Lines can be
 * added, read by position from oldest to newest, or joined into one text from any thread. Once the
 * ring is full, each add overwrites the oldest line. Turning AddEnabled off logs a separator line
 * and then drops adds until it is turned back on.
 */
using System;
using System.Text;

namespace CalroVex.InstrumentARComms
{
    public class ArCommsDisplayBuffer
    {
        public ArCommsDisplayBuffer()
        {
        }

        /// <summary>
        /// Raised inside Add while the lock is held; Monitor locks are re-entrant, so a handler on
        /// the same thread can read the buffer.
        /// </summary>
        public event EventHandler TextAdded;

        public bool AddEnabled
        {
            get => _addEnabled;

            set
            {
                // The separator is added before the flag is cleared, so it is logged only when
                // going from enabled to disabled; if adds are already disabled, Add drops it.
                if (!value)
                {
                    Add("================================================================");
                }

                _addEnabled = value;
            }
        }

        public string this[int index]
        {
            get
            {
                lock (_key)
                {
                    // Index 0 is the oldest line; slots not yet written hold null.
                    if (index >= CommsDisplayBufferLength || _startPosition < 0)
                    {
                        return null;
                    }

                    int idx = _startPosition + index;
                    if (idx >= CommsDisplayBufferLength)
                    {
                        idx -= CommsDisplayBufferLength;
                    }

                    return _displayBuffer[idx];
                }
            }
        }

        public void Add(string text)
        {
            lock (_key)
            {
                if (!AddEnabled)
                {
                    return;
                }

                // Carriage returns are removed so that GetFullText can join lines with a bare
                // newline.
                string newText = text.Replace("\r", string.Empty);
                if (_startPosition < 0)
                {
                    _startPosition = 0;
                    _nextPosition = 1;
                    _displayBuffer[_startPosition] = newText;
                }
                else
                {
                    // Equal positions mean the ring is full. After 1000 adds, start is 0 and next
                    // has wrapped to 0, so the 1001st add overwrites slot 0 and both positions
                    // become 1.
                    if (_startPosition == _nextPosition)
                    {
                        _displayBuffer[_nextPosition] = newText;
                        if (_nextPosition == CommsDisplayBufferLength - 1)
                        {
                            _nextPosition = 0;
                        }
                        else
                        {
                            _nextPosition++;
                        }

                        _startPosition = _nextPosition;
                    }
                    else
                    {
                        _displayBuffer[_nextPosition] = newText;
                        _nextPosition++;
                        if (_nextPosition == CommsDisplayBufferLength)
                        {
                            _nextPosition = 0;
                        }
                    }
                }

                OnTextAdded();
            }
        }

        public void Clear()
        {
            lock (_key)
            {
                _startPosition = _nextPosition = -1;
                _displayBuffer = new string[CommsDisplayBufferLength];
            }
        }

        public string GetFullText()
        {
            lock (_key)
            {
                StringBuilder sb = new StringBuilder();
                if (_startPosition >= 0)
                {
                    int idx = _startPosition;
                    // A do-while is used so that a full ring, where start equals next, still gives
                    // all 1000 lines; an empty buffer gives an empty string.
                    do
                    {
                        sb.Append(_displayBuffer[idx]);
                        sb.Append("\n");

                        idx++;
                        if (idx >= CommsDisplayBufferLength)
                        {
                            idx = 0;
                        }
                    } while (idx != _nextPosition);
                }

                return sb.ToString();
            }
        }

        private void OnTextAdded()
        {
            EventHandler handler = TextAdded;
            handler?.Invoke(this, EventArgs.Empty);
        }

        public const int CommsDisplayBufferLength = 1000;

        private readonly object _key = new object();
        private string[] _displayBuffer = new string[CommsDisplayBufferLength];
        /// <summary>
        /// -1 marks an empty buffer; Clear restores this without raising TextAdded.
        /// </summary>
        private int _startPosition = -1;
        private int _nextPosition = -1;
        private bool _addEnabled = true;
    }
}
