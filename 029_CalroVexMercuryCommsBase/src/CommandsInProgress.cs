using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using Timer = System.Timers.Timer;

namespace CalroVex.MercuryCommsBase
{
    /// <summary>
    /// A class for keeping track of a list of commands in progress
    /// </summary>
    public class CommandsInProgress : IDisposable
    {
        /// <summary>
        /// 'key' object for thread safety
        /// </summary>
        private readonly object _key = new object();

        /// <summary>
        /// The timer for the timeouts
        /// </summary>
        private readonly Timer _timer = new Timer();

        /// <summary>
        /// The commands in progress
        /// </summary>
        private readonly Dictionary<uint, CommandInProgressItem> _commands;

        /// <summary>
        /// Flag indicating whether a check is in progress
        /// </summary>
        private bool _inProgress;

        /// <summary>
        /// The interval in milliseconds to check for timeout
        /// </summary>
        private const int CheckInterval = 100;

        /// <summary>
        /// The number of elements we have in the queue at a time
        /// </summary>
        private int queueDepth;

        /// <summary>
        /// Constructor for the class
        /// </summary>
        public CommandsInProgress()
        {
            _commands = new Dictionary<uint, CommandInProgressItem>();
            _timer.Elapsed += TimerElapsed;
            _timer.Interval = CheckInterval;
            _timer.Start();
        }

        /// <summary>
        /// Support the retrieval of the keys for all the commands of a given type which are running
        /// </summary>
        /// <param name="commandType">The type to retrieve</param>
        /// <returns>The keys</returns>
        public List<string> GetCommandKeys(InstrumentCommandType commandType)
        {
            lock (_key)
            {
                CheckParameterHelper.ForBadInstrumentCommandType(commandType);
                List<string> keys = new List<string>();
                foreach (CommandInProgressItem item in _commands.Values)
                {
                    if (item.Command.CommandType == commandType)
                    {
                        keys.Add(item.Command.CommandKey);
                    }
                }
                return keys;
            }
        }
        public uint Register(InstrumentCommand command, ManualResetEvent thisEvent, Action<InstrumentCommand> callback, int responseTimeout)
        {
            lock (_key)
            {
                CheckParameter.ForNull(command, null);
                // A timeout of zero is allowed and means the command is never timed out, because
                // the timer check skips items whose ResponseTimeout is 0.
                CheckParameter.ForMinimum(responseTimeout, 0, null);

                CommandInProgressItem item = new CommandInProgressItem
                {
                    Command = command,
                    Event = thisEvent,
                    Callback = callback,
                    ResponseTimeout = responseTimeout
                };

                // Dictionary.Add throws on a duplicate sequence number, so a number still in
                // progress cannot be registered twice, and the table stays unchanged.
                _commands.Add(command.SequenceNumber, item);
                item.Checked = false;
                item.Received = false;

                return command.SequenceNumber;
            }
        }

        public void Unregister(uint sequenceNumber)
        {
            lock (_key)
            {
                if (_commands.ContainsKey(sequenceNumber))
                {
                    _commands.Remove(sequenceNumber);
                }
            }
        }

        /// <summary>
        /// The timeout clock starts here, not at Register. An item that is never started is never
        /// timed out by the timer.
        /// </summary>
        public void StartResponseTimeout(uint thisNumber)
        {
            lock (_key)
            {
                if (_commands.ContainsKey(thisNumber))
                {
                    CommandInProgressItem item = _commands[thisNumber];
                    item.StartTime = DateTime.Now;
                    item.Started = true;
                }
            }
        }

        /// <summary>
        /// An unknown number yields a null item, and nothing is signalled. The waiter and callback
        /// run outside the lock, so a slow or blocking callback does not hold up other threads
        /// using this table.
        /// </summary>
        public void CommandFinished(uint thisNumber)
        {
            CommandInProgressItem item = null;
            lock (_key)
            {
                if (_commands.ContainsKey(thisNumber))
                {
                    item = _commands[thisNumber];
                    _commands.Remove(thisNumber);
                }
            }
            ProcessCommandFinished(item);
        }

        /// <summary>
        /// The items are snapshotted and cleared under the lock. Each one gets the shared result
        /// and exception before it is signalled, so waiters see the final state.
        /// </summary>
        public void AllCommandsFinished(InstrumentCommandResult result, Exception exception = null)
        {
            CommandInProgressItem[] items;
            lock (_key)
            {
                CheckParameterHelper.ForBadInstrumentCommandResult(result);
                items = _commands.Values.ToArray();
                _commands.Clear();
            }
            foreach (CommandInProgressItem item in items)
            {
                item.Command.Result = result;
                item.Command.Exception = exception;
                ProcessCommandFinished(item);
            }
        }

        private void ProcessCommandFinished(CommandInProgressItem item)
        {
            if (item != null)
            {
                if (item.Event != null)
                {
                    // The event is set before the callback runs, so a thread waiting on the event
                    // may resume before the callback has finished.
                    item.Event.Set();
                }
                if (item.Callback != null)
                {
                    item.Callback(item.Command);
                }
            }
        }

        public CommandInProgressItem Get(uint thisNumber)
        {
            lock (_key)
            {
                // Returns the live item, not a copy, so changes to its flags or times are seen by
                // the timer check. Returns null when the number is not registered.
                return _commands.ContainsKey(thisNumber) ? _commands[thisNumber] : null;
            }
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // A tick that arrives while the previous check is still running is skipped rather than
            // queued. Checks run every CheckInterval (100 ms).
            if (!_inProgress)
            {
                _inProgress = true;
                try
                {
                    CommandInProgressItem[] items;
                    lock (_key)
                    {
                        items = _commands.Values.ToArray();
                    }
                    // queueDepth keeps the highest number of items seen at once and is never
                    // reduced.
                    if (queueDepth < items.Count())
                    {
                        queueDepth = items.Count();
                    }

                    // Check response timeout for all items in the list

                    // Loop through the recorded commands and check for any that are timed out.  Repeat this as 
                    // needed if we find any commands without responses.  On finding each command without a response
                    // that is timed out, we remove it from the list, chalk it up to be removed and mark its 
                    // result as timed out.
                    DateTime now = DateTime.Now;
                    List<CommandInProgressItem> finishedNoResponse = new List<CommandInProgressItem>();
                    foreach (CommandInProgressItem item in items)
                    {
                        // Example: with a 500 ms timeout, a command started at time t with no
                        // reply by t+600 ms is timed out.
                        if ((item.ResponseTimeout != 0) && item.Started && !item.Received)
                        {
                            // Check the timer if its command is started but has not yet been received.
                            if ((now - item.StartTime).TotalMilliseconds > item.ResponseTimeout)
                            {
                                // Remove the command from the response timeout tracking.  It is not in the dispatch queue once it 
                                // is removed from the command list.
                                finishedNoResponse.Add(item);
                            }
                        }
                        else if ((item.ResponseTimeout != 0) && item.Started && item.Received && !item.Checked)
                        {
                            // Check the timer if its command is started for sure and has been received but has not yet been checked
                            item.Checked = true;
                            // A reply that arrived late still counts as timed out. For example, a
                            // reply received 700 ms after start with a 500 ms timeout is marked
                            // TimedOut. Checked makes sure each received item is judged only once.
                            if ((item.ReceivedTime - item.StartTime).TotalMilliseconds > item.ResponseTimeout)
                            {
                                // Remove the command from the response timeout tracking.  It is not in the dispatch queue once it 
                                // is removed from the command list.
                                finishedNoResponse.Add(item);
                            }
                        }
                    }

                    foreach (CommandInProgressItem item in finishedNoResponse)
                    {
                        // The item is removed under the lock first, and the result is set before it is
                        // signalled so that waiters see TimedOut. If the command already finished in
                        // the meantime, it is not found and nothing is changed or signalled.
                        bool removed = false;
                        lock (_key)
                        {
                            CommandInProgressItem current;
                            if (_commands.TryGetValue(item.Command.SequenceNumber, out current) && current == item)
                            {
                                removed = _commands.Remove(item.Command.SequenceNumber);
                            }
                        }
                        if (removed)
                        {
                            item.Command.Result = InstrumentCommandResult.TimedOut;
                            ProcessCommandFinished(item);
                        }
                    }
                }
                finally
                {
                    _inProgress = false;
                }

            }
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Indication of whether this instance has already been disposed.
        /// </summary>
        private bool _alreadyDisposed;

        /// <summary>
        /// Base disposal flow
        /// </summary>
        /// <param name="isDisposing">Whether this has been disposed.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Repeated calls do nothing after the first.
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                // Stopping the timer prevents new checks, but a tick that is already running may
                // still complete.
                _timer.Stop();
                _timer.Elapsed -= TimerElapsed;
            }

            _alreadyDisposed = true;
        }
    }
}
