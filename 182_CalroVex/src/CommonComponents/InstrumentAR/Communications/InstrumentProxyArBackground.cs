using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Communications
{
    /// <summary>
    /// Owns one background thread that polls the refresh list in priority order and sends queued
    /// background commands in between. Refresh-list membership is guarded by _key and the command
    /// queue by _keyBackgroundSend.
    /// </summary>
    internal class ArCommsBackground : IDisposable
    {
        /// <summary>
        /// Priority 0 means normal polling. Positive values are high priority, where a lower number
        /// is more urgent, and these items are kept at the front of _refreshList.
        /// </summary>
        private class RefreshCommand
        {
            public RefreshCommand(CommsRequest request)
            {
                Request = request;
            }

            public CommsRequest Request { get; private set; }
            public int Priority { get; set; }

            public override string ToString()
            {
                // The placeholders are out of order on purpose so that the text reads Disabled
                // before Priority. A null request is shown as disabled.
                return string.Format("RefreshCommand {0} Disabled {2} Priority {1}", 
                    Request != null ? Request.Command : string.Empty, Priority, Request == null || Request.Disabled);
            }
        }

        /// <summary>
        /// Remembers one comms error and when it was last reported, so that repeats of the same
        /// error code can be held back for a while.
        /// </summary>
        private class BackgroundMessageInformation
        {
            public BackgroundMessageInformation(ActualCommsError failReason)
            {
                FailReason = failReason;
                UpdateTime();
            }

            private ActualCommsError FailReason { get; set; }
            private DateTime OccurredAt { get; set; }
            public bool IsFailure
            {
                get { return !FailReason.IsNoError; }
            }

            public double TimeSince
            {
                get { return (DateTime.UtcNow - OccurredAt).TotalSeconds; }
            }

            public void UpdateTime()
            {
                OccurredAt = DateTime.UtcNow;
            }

            public bool IsMatchingError(ActualCommsError failReason)
            {
                return FailReason.ErrorCode == failReason.ErrorCode;
            }
        }

        private const int DefaultTimeBetweenRefreshes = 1000;
        /// <summary>
        /// Seconds to wait before the same error code is reported again, so 5 minutes.
        /// </summary>
        private const double TimeBetweenReportingSameErrorAgain = 300;

        private readonly List<RefreshCommand> _refreshList = new List<RefreshCommand>();
        private readonly List<BackgroundCommsRequest> _backgroundCommandList = new List<BackgroundCommsRequest>();
        private readonly ManualResetEvent _endbackgroundThreadEvent = new ManualResetEvent(false);
        /// <summary>
        /// Starts signalled so that the first loop pass refreshes straight away instead of waiting
        /// a full interval.
        /// </summary>
        private readonly AutoResetEvent _forceBackgroundEvent = new AutoResetEvent(true);
        private readonly ManualResetEvent _backgroundSendRequiredEvent = new ManualResetEvent(false);
        private readonly ManualResetEvent _sendCompletedEvent = new ManualResetEvent(false);
        private readonly object _key = new object();
        private readonly object _keyBackgroundSend = new object();
        /// <summary>
        /// Slot 0 holds the most recent distinct error and slot 1 the one before it. Both start as
        /// no-error.
        /// </summary>
        private readonly BackgroundMessageInformation[] _messageInformation = new[] { new BackgroundMessageInformation(ActualCommsError.NoError), new BackgroundMessageInformation(ActualCommsError.NoError) };
        private readonly IArComms _comms;
        private readonly Thread _thread;
        private int _backgroundSuspendCount;
        private int _timeBetweenRefreshes = DefaultTimeBetweenRefreshes;
        private bool _alreadyDisposed;
        private DateTime _timeLastRefresh = DateTime.UtcNow;
        private bool _sendingRequest;

        // cal.10881 - this is to handle the situation where the instrument firmware is updated but we don't refresh or cancel.
        // We want to alert the user they are using a version that is not intended with Trios, but once is enough

        private bool InvalidCommsReplyReported { get; set; }

        #region Constructors
        public ArCommsBackground(IArComms commsToUse, ArInstrument instrument)
        {
            _comms = commsToUse;
            Instrument = instrument;
            _thread = new Thread(BackgroundProcess) { Name = "ArCommsBackground" };
            _thread.Start();
        }
        #endregion

        #region Public Properties
        public bool BackgroundEnabled
        {
            // Background work runs only while nothing holds a suspend. The count is read and
            // written without a lock.
            get { return _backgroundSuspendCount == 0; }
        }

        public int TimeBetweenRefreshes
        {
            get { return _timeBetweenRefreshes; }
            set 
            { 
                _timeBetweenRefreshes = value; 
            }
        }
        #endregion

        #region Public Events
        public event EventHandler<CommsErrorEventArgs> ErrorOccurred;
        #endregion

        #region Public Methods
        public void AddRefreshValue(RefreshValueDefinition definition, ScalarBucket scalarBucket)
        {
            lock (_key)
            {
                // The same command is shared by many buckets. A second bucket for an existing
                // command is added to the existing request rather than queued again.
                CommsRequest command = FindRefreshRequest(definition.Command);
                if (command != null)
                {
                    ScalarCommsRequest commsRequest = command as ScalarCommsRequest;
                    if (commsRequest != null)
                    {
                        if (!commsRequest.Contains(scalarBucket))
                        {
                            commsRequest.AddScalars(scalarBucket);
                        }
                    }
                }
                else
                {
                    ScalarCommsRequest commsRequest = new ScalarCommsRequest(
                        definition.Command, 
                        CommsRequestFlags.None, 
                        Instrument,
                        1)
                        {
                            ScalarIds = definition.ScalarIds, 
                            Factor = definition.Factor, 
                            Factors = definition.Factors,
                            Offset = definition.Offset
                        };
                    commsRequest.AddScalars(scalarBucket);
                    _refreshList.Add(new RefreshCommand(commsRequest));
                }
                // Called on every add, so the priority of a command that is already listed is
                // updated to the latest definition.
                SetRefreshValuePriority(definition.Command, definition.Priority); 
            }
        }

        public void SetRefreshValuePriority(String command, int priority)
        {
            // A negative priority leaves the existing ordering unchanged.
            if (priority < 0)
                return;

            lock (_key)
            {
                int indexOfItem = IndexOfRefreshItem(command);
                if (indexOfItem >= 0)
                {
                    RefreshCommand refreshItem = _refreshList[indexOfItem];
                    if (refreshItem.Priority != priority)
                    {
                        refreshItem.Priority = priority;

                        // Moving to priority 0 sends the item to the tail, but only if any
                        // high-priority items remain. Otherwise the list order is already fine.
                        if (priority == 0)
                        {
                            int counter = 0;
                            for (int i = 0; i < _refreshList.Count; i++)
                            {
                                if (_refreshList[i].Priority > 0)
                                {
                                    counter++;
                                }
                            }

                            if (counter > 0)
                            {
                                _refreshList.RemoveAt(indexOfItem);
                                _refreshList.Add(refreshItem);
                            }
                        }
                        else
                        {
                            // Reinserts the item before the first normal item, or before the first
                            // high item with a larger number. If neither is found, the item is
                            // added at the end of the list.
                            _refreshList.RemoveAt(indexOfItem);
                            for (int i = 0; i < _refreshList.Count; i++)
                            {
                                if (_refreshList[i].Priority == 0)
                                {
                                    _refreshList.Insert(i, refreshItem);
                                    break;
                                }
                                else if (refreshItem.Priority < _refreshList[i].Priority)
                                {
                                    _refreshList.Insert(i, refreshItem);
                                    break;
                                }
                            }
                            if (!_refreshList.Contains(refreshItem))
                            {
                                _refreshList.Add(refreshItem);
                            }
                        }
                    }
                }
                else
                {
                    Trace.WriteLine("SetRefreshValuePriority - failed to find command " + command);
                }
            }
        }

        public void RemoveRefreshValue(RefreshValueDefinition definition, ScalarBucket scalarBucket)
        {
            lock (_key)
            {
                CommsRequest command = FindRefreshRequest(definition.Command);
                if (command != null)
                {
                    ScalarCommsRequest commsRequest = command as ScalarCommsRequest;
                    if (commsRequest != null)
                    {
                        if (commsRequest.Contains(scalarBucket))
                        {
                            commsRequest.RemoveScalars(scalarBucket);
                            // The last bucket going away removes the whole request, so that an
                            // empty request is not polled.
                            if (commsRequest.ScalarsCount == 0)
                            {
                                RemoveRefreshValue(command);
                            }
                        }
                    }
                }
            }
        }

        public void AddRefreshValue(CommsRequest request)
        {
            lock (_key)
            {
                // Clears any leftover flags, such as BackgroundSend, so that the request starts
                // plain in the refresh list.
                request.Flags = CommsRequestFlags.None;
                _refreshList.Add(new RefreshCommand(request));
            }
        }

        public void AddRefreshValues(List<CommsRequest> requests)
        {
            lock (_key)
            {
                foreach (CommsRequest request in requests)
                {
                    request.Flags = CommsRequestFlags.None;
                    _refreshList.Add(new RefreshCommand(request));
                }
            }
        }

        public void AddRefreshValues(List<RefreshValueDefinition> definitions, ScalarBucket scalarBucket)
        {
            lock (_key)
            {
                if (definitions != null)
                {
                    foreach (RefreshValueDefinition definition in definitions)
                    {
                        AddRefreshValue(definition, scalarBucket);
                    }
                }
            }
        }

        public void RemoveRefreshValue(CommsRequest request)
        {
            lock (_key)
            {
                // note we don't use command equality checking here since each scalar comms request has distinct scalar bucket
                //   and scalar index values - they are distinct commands with a Comms processing point of view to support separate access

                for (int index = 0; index < _refreshList.Count; index++)
                {
                    // Only the first entry with a matching command string is removed, and the
                    // match is case-sensitive, unlike FindRefreshRequest.
                    if (request.Command == _refreshList[index].Request.Command)
                    {
                        _refreshList.RemoveAt(index);
                        break;
                    }
                }
            }
        }

        public void RemoveRefreshValues(List<CommsRequest> requests)
        {
            if (requests != null)
            {
                lock (_key)
                {
                    // note we don't use command equality checking here since each scalar comms request has distinct scalar bucket
                    //   and scalar index values - they are distinct commands with a Comms processing point of view to support separate access

                    foreach (CommsRequest request in requests)
                    {
                        for (int index = 0; index < _refreshList.Count; index++)
                        {
                            if (request.Command == _refreshList[index].Request.Command)
                            {
                                _refreshList.RemoveAt(index);
                                break;
                            }
                        }
                    }
                }
            }
        }

        public void RemoveRefreshValues(List<RefreshValueDefinition> definitions, ScalarBucket scalarBucket)
        {
            if (definitions != null)
            {
                lock (_key)
                {
                    foreach (RefreshValueDefinition definition in definitions)
                    {
                        RemoveRefreshValue(definition, scalarBucket);
                    }
                }
            }
        }

        public void ClearRefreshValues()
        {
            lock (_key)
            {
                _refreshList.Clear();
            }
        }

        /// <summary>
        /// called for each refesh value definition to update the value based on the run state.  This gives ability
        /// to suspend/resume RequestScalars based on if a test is in progress and the refresh value definition is 
        /// marked false.
        /// </summary>
        /// <param name="definitions"></param>
        /// <param name="runState"></param>
        public void UpdateBackgroundRefreshOnRunState(List<RefreshValueDefinition> definitions, RunState runState)
        {
            lock (_key)
            {
                if (definitions != null)
                {
                    foreach (RefreshValueDefinition definition in definitions)
                    {
                        bool disabled = false;
                        // Only definitions not allowed during a test are disabled, and only while
                        // the run state is Running. Any other state re-enables them.
                        if (!definition.RefreshDuringTest)
                        {
                            if (runState == RunState.Running)
                            {
                                disabled = true;
                            }
                        }

                        CommsRequest request = FindRefreshRequest(definition.Command);
                        if (request != null)
                        {
                            request.Disabled = disabled;
                        }
                    }
                }
            }
        }

        public void UpdateBackgroundRefreshOffset(RefreshValueDefinition definition, double offset)
        {
            lock (_key)
            {
                ScalarCommsRequest request = FindRefreshRequest(definition.Command) as ScalarCommsRequest;
                if (request != null)
                {
                    request.Offset = offset;
                }
            }
        }

        /// <summary>
        /// forces a background refresh so that items just added or updated reflect on instrument asap
        /// </summary>
        public void ForceBackgroundRefresh()
        {
            _forceBackgroundEvent.Set();
        }

        public void EndBackgroundThread()
        {
            _endbackgroundThreadEvent.Set();
            // Waits at most 5 seconds. The thread may still be running mid-send when this returns.
            _thread.Join(5000);
        }

        public void AddBackgroundCommand(CommsRequest command, bool sendOnceOnly)
        {
            lock (_keyBackgroundSend)
            {
                _backgroundCommandList.Add(new BackgroundCommsRequest(command, sendOnceOnly));
            }
            _backgroundSendRequiredEvent.Set();
        }
        
        public void ForceBackgroundCommand(string command)
        {
            lock (_keyBackgroundSend)
            {
                // Looks up _refreshList while holding _key inside _keyBackgroundSend.
                CommsRequest request;
                lock (_key)
                {
                    request = FindRefreshRequest(command);
                }
                if (request != null)
                {
                    _backgroundCommandList.Add(new BackgroundCommsRequest(request, true));
                }
            }
        }

        public void RemoveBackgroundCommand(CommsRequest command)
        {
            lock (_keyBackgroundSend)
            {
                // note we don't use command equality checking here since each scalar comms request has distinct scalar bucket
                //   and scalar index values - they are distinct commands with a Comms processing point of view to support separate access

                for (int index = 0; index < _backgroundCommandList.Count; index++)
                {
                    CommsRequest commandInList = _backgroundCommandList[index].Command;
                    if (commandInList.Command == command.Command)
                    {
                        _backgroundCommandList.RemoveAt(index);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Overrides any nested suspends rather than counting them. Returns the old count so the
        /// caller can restore it with the int overload.
        /// </summary>
        public int ForceBackgroundEnabled(bool state)
        {
            int before = _backgroundSuspendCount;
            if (state)
            {
                _backgroundSuspendCount = 0;
                ForceBackgroundRefresh();
            }
            else
            {
                _backgroundSuspendCount = 1;
            }

            return before;
        }

        /// <summary>
        /// Negative counts are ignored. A refresh is forced only when the change leaves the
        /// background enabled.
        /// </summary>
        public int ForceBackgroundEnabled(int suspendCount)
        {
            int before = _backgroundSuspendCount;
            if (suspendCount >= 0)
            {
                if (before != suspendCount)
                {
                    _backgroundSuspendCount = suspendCount;
                    if (BackgroundEnabled)
                    {
                        ForceBackgroundRefresh();
                    }
                }
            }

            return before;
        }

        /// <summary>
        /// With waitComplete, waits up to 2 seconds for a send in progress to finish, so that the
        /// caller does not race the background thread for the instrument.
        /// </summary>
        public void SuspendBackground(bool waitComplete = false)
        {
            _backgroundSuspendCount++;

            if (waitComplete)
            {
                if (_sendingRequest)
                {
                    _sendCompletedEvent.WaitOne(2000);
                }
            }
        }

        public void ResumeBackground()
        {
            // Extra resumes are ignored, so the count never goes below zero.
            if (_backgroundSuspendCount > 0)
            {
                _backgroundSuspendCount--;
                if (_backgroundSuspendCount == 0)
                {
                    ForceBackgroundRefresh();
                }
            }
        }

        /// <summary>
        /// Clear the cached command message state so that commands that return the same comms error 
        /// will not be suppressed.
        /// </summary>
        public void ClearMessageState()
        {
            lock (_key)
            {
                _messageInformation[0] = new BackgroundMessageInformation(ActualCommsError.NoError);
                _messageInformation[1] = new BackgroundMessageInformation(ActualCommsError.NoError);
            }
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the wait handles are closed. The thread is not stopped here, so EndBackgroundThread
        /// should be called first.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
                return;

            if (isDisposing)
            {
                if (_endbackgroundThreadEvent != null)
                {
                    _endbackgroundThreadEvent.Close();
                }

                if (_forceBackgroundEvent != null)
                {
                    _forceBackgroundEvent.Close();
                }

                if (_backgroundSendRequiredEvent != null)
                {
                    _backgroundSendRequiredEvent.Close();
                }

                if (_sendCompletedEvent != null)
                {
                    _sendCompletedEvent.Close();
                }
            }

            _alreadyDisposed = true;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The background refresh thread
        /// </summary>
        private void BackgroundProcess()
        {
            try
            {
                WaitHandle[] handles = new WaitHandle[] { _endbackgroundThreadEvent,  _forceBackgroundEvent , _backgroundSendRequiredEvent};
                while (!DoEndThread)
                {
                    // When background commands are queued, the wait time stays 0 so the loop keeps
                    // going until the queue drains.
                    int waitTime = 0;
                    bool backgroundCommandCount;
                    lock (_keyBackgroundSend)
                    {
                        backgroundCommandCount = _backgroundCommandList.Count > 0;
                    }
                    if (!backgroundCommandCount)
                    {
                        if ((RefreshListCount > 0) && BackgroundEnabled)
                        {
                            // Waits only for what remains of the interval. For example, with 1000
                            // ms and 300 ms already passed, it waits 700 ms. If the interval is
                            // already overdue, it waits 0.
                            waitTime = _timeBetweenRefreshes - (int) ((DateTime.UtcNow - _timeLastRefresh).TotalMilliseconds);
                            if (waitTime < 0)
                            {
                                waitTime = 0;
                            }
                        }
                        else
                        {
                            // With nothing to poll or while suspended, the thread sleeps until it
                            // is signalled.
                            waitTime = -1;
                        }
                    }

                    // Index 0 is the end request, index 1 a forced refresh, and index 2 a send
                    // request. WaitTimeout also falls through to a refresh pass.
                    int index = WaitHandle.WaitAny(handles, waitTime, false);
                    if (index == 0)
                    {
                        break;
                    }

                    if (index == 2)
                    {
                        _backgroundSendRequiredEvent.Reset();
                    }

                    if (BackgroundEnabled)
                    {
                        if (index == 2)
                        {
                            bool sendBackground = true;
                            if (RefreshListCount > 0)
                            {
                                // A send request runs a full refresh pass when the interval has
                                // elapsed, and that pass also services queued commands.
                                if ((DateTime.UtcNow - _timeLastRefresh).TotalMilliseconds > _timeBetweenRefreshes)
                                {
                                    ProcessBackgroundValues();
                                    sendBackground = false;
                                }
                            }

                            if (sendBackground && _backgroundCommandList.Count > 0)
                            {
                                SendBackgroundCommand();
                            }
                        }
                        else
                        {
                            ProcessBackgroundValues();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the background thread for good after the user is notified.
                CalroVex.Utils.MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 35212, Properties.Resources.CommsBackgroundFailed, e);
            }
        }

        private void ProcessBackgroundValues()
        {
            try
            {
                bool sendBackground = true;

                /*
                 * Cal  - 9634
                 * Optimized logic below so that getting latest refresh commands to front
                 * of queue doesn't happen indefinitely, but time limited.
                 * Disadvantages:
                 *      Time-slice taken away from background polling commands and not refreshed as a block
                 *      There will be a 1 command delay on the high priority command execution - however
                 *      with default polling time of 1 second the time elapsed to get through multiple high
                 *      priority commands is negligible.
                 *      
                 * Advantages (why I dislike interspersing high priority commands even solely for reason 1)
                 *      Keep blocks of background polling commands contiguous as a catch-up agent
                 *      Provide a relatively small delay for older commands time is taking away
                 */

                // checks if send running scalars subset timer is elapsed or if Background Stop suspend state is running
                int loopIndex = 0;
                int highCount = 0;
                bool priorityActive = false;
                // Alternates between one queued background command and one refresh step. With
                // high-priority items, a sent normal item at position above 0 triggers a pass
                // through all the high items, one per step. This interleaves urgent reads without
                // restarting the normal block.
                while (BackgroundEnabled && loopIndex < _refreshList.Count)
                {
                    if (sendBackground && _backgroundCommandList.Count > 0)
                    {
                        sendBackground = false;
                        SendBackgroundCommand();
                    }
                    else
                    {
                        sendBackground = true;
                        if (BackgroundEnabled && _refreshList.Count > 0)
                        {
                            if (priorityActive)
                            {
                                if (highCount < HighPriorityItemCount)
                                {
                                    SendForBackgroundValue(highCount);
                                    highCount++;
                                }

                                if (highCount >= HighPriorityItemCount)
                                {
                                    priorityActive = false;
                                    highCount = 0;
                                }
                            }
                            else
                            {
                                if (loopIndex == 0)
                                {
                                    // The interval timer restarts when a pass begins, not when it
                                    // ends.
                                    _timeLastRefresh = DateTime.UtcNow;
                                }
                                if (SendForBackgroundValue(loopIndex))
                                {
                                    // Position 0 is excluded so that the high items are not rerun
                                    // right after the start of a pass.
                                    if ((HighPriorityItemCount > 0) && (loopIndex > 0))
                                    {
                                        priorityActive = true;
                                    }
                                }
                                loopIndex++;
                            }
                        }
                        else
                        {
                            loopIndex++;
                        }
                    }
                }

                // Cal.9851 - This code executes rarely but is an important recovery mechanism in the event that the 
                // refresh queue reaches zero entries - the earlier commands typically are sent, but dead-man prevention
                System.Threading.Thread.Sleep(0);
                // When suspended or with an empty list, the loop above does nothing, so one queued
                // command is still sent here to keep the queue moving.
                if (!BackgroundEnabled || (_refreshList.Count == 0))
                {
                    if (_backgroundCommandList.Count > 0)
                    {
                        SendBackgroundCommand();
                    }
                }

            }
            catch (Exception e)
            {
                Trace.WriteLine("ProcessBackgroundValues Exception occurred" + e.Message);
                // Rethrows so that BackgroundProcess ends the thread and reports the failure.
                throw;

            }
        }

        /// <summary>
        /// This method determines if a command from the refresh list should be sent based on priority rules
        /// and if one should be a sends it.  At present if not priority command, all commands are sent.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool SendForBackgroundValue(int index)
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            bool requestSent = false;
            // A zero code means exclusive comms access was gained. When nothing is sent
            // afterwards, that access is released below.
            ArCommsErrorCode errorCode = _comms.WaitCommsAvailable(true, false, _comms.GetTimeoutDuration(-1));
            if (errorCode == 0)
            {
                CommsRequest request = null;
                lock (_key)
                {
                    // Reads _refreshList under _key. The index is checked
                    // again because the list may have shrunk since the caller read it.
                    if (_refreshList.Count > 0 && BackgroundEnabled)
                    {
                        if (index < _refreshList.Count)
                        {
                            request = _refreshList[index].Request;
                        }
                    }
                }
                if (_comms.IsConnected && request != null)
                {
                    if (!request.Disabled)
                    {
                        request.Flags |= CommsRequestFlags.BackgroundSend;   // Cal.9851 set even for high priority commands so that background sends aren't cancelled
                        // The comms are already held (above): the request uses them and releases them.
                        request.Flags |= CommsRequestFlags.AlreadyHaveComms | CommsRequestFlags.ClearCommsInUse;
                        failReason = SendRequest(request);
                        requestSent = true;
                    }
                }

                if (!requestSent)
                {
                    _comms.CommsInUse = false;
                }
            }
            else
            {
                failReason = new ActualCommsError(errorCode, string.Empty, string.Empty);
            }
            // Success is also recorded, so that a later error after a good reply is treated as a
            // new event.
            RegisterMessageState(failReason);
            return requestSent;
        }

        private ActualCommsError SendRequest(CommsRequest request)
        {
            try
            {
                // Cal.9939 - this can block if other threads attempt to start a scalar request between here (when we're inside) and equipment
                // is generating a response. Prevent this by ensure back-thread operations are completed before letting other threads in
                _sendCompletedEvent.Reset();
                _sendingRequest = true;
                return request.Request();
            }
            finally
            {
                _sendingRequest = false;
                _sendCompletedEvent.Set();
            }
        }

        /// <summary>
        /// Caches the last command response value and timing of it to support reducing yellow warning notifications
        /// from immediate repeat of the same error.
        /// </summary>
        /// <param name="failReason"></param>
        private void RegisterMessageState(ActualCommsError failReason)
        {
            // Cal.9739 - abort from background while thread is exiting - lock code accessing weird state on class member
            if (DoEndThread)
                return;

            // Moving the records down pushes slot 0 into slot 1 and stores this result in slot 0.
            bool doReport = false;
            bool doMoveRecordDown = false;

            // Cal.9641 - supress In Use errors; these are related to buzys and don't need a memory of the error / supression
            if ((failReason.ErrorCode == (int)ArCommsErrorCode.NotForeground) ||
                (failReason.ErrorCode == (int)ArCommsErrorCode.InstrumentInUse))
            {
                return;
            }

            // Cal.9641 - suppress formerly non-broadcast comms errors; these are expected and logged within code
            if (failReason.IsNoError || !string.IsNullOrEmpty(failReason.DisplayText))
            {
                lock (_key)
                {
                    if (failReason.IsNoError)
                    {
                        // The first success after a failure is stored in slot 0, so that the same
                        // error after it counts as distinct, subject to the slot 1 check.
                        if (_messageInformation[0].IsFailure)
                        {
                            doMoveRecordDown = true;
                        }
                        else
                        {
                            _messageInformation[0].UpdateTime();
                        }
                    }
                    else
                    {
                        if (failReason.ErrorCode == (int)ArCommsErrorCode.InvalidReply)
                        {
                            // An invalid reply is reported once for the lifetime of this object.
                            // ClearMessageState does not reset this.
                            if (!InvalidCommsReplyReported)
                            {
                                doReport = true;
                                InvalidCommsReplyReported = true;
                            }
                        }
                        else
                        {
                            if (_messageInformation[0].IsFailure)
                            {
                                if (_messageInformation[0].IsMatchingError(failReason))
                                {
                                    if (_messageInformation[0].TimeSince > TimeBetweenReportingSameErrorAgain)
                                    {
                                        doReport = true;
                                        _messageInformation[0].UpdateTime();
                                    }
                                }
                                else
                                {
                                    // this code is included so there are two internal records of last distinct error - we don't flood
                                    // notification center of same error twice, but also don't thrash our internal state on back to back background errors
                                    // which vary only in command sent.
                                    doReport = CheckSecondMessage(failReason, out doMoveRecordDown);
                                }
                            }
                            else
                            {
                                doReport = CheckSecondMessage(failReason, out doMoveRecordDown);
                            }
                        }
                    }

                    if (doMoveRecordDown)
                    {
                        _messageInformation[1] = _messageInformation[0];
                        _messageInformation[0] = new BackgroundMessageInformation(failReason);
                    }
                }

                if (doReport)
                {
                    // Cal.11397 - don't send the notification inside the above lock - it adds expense to our background thread (typicallly in the form of file-system IO)
                    // and locks preventing UI thread from getting from thread safe queue.  however outside of lock - this code can only be accessed by background thread
                    // and there are no classmember values which can interfere with the notification system or logging/callstack/file-system work it must do.  We therefore
                    // guarantee the UI thread can change the background enabled state after there is at minimum a gap before this notify is processed, as order is guaranteed
                    // to be preserved and the background thread cannot progress until the spawned notification and associated call stack work completes
                    OnCommsErrorOccurred(failReason);
                }
            }
        }

        /// <summary>
        /// Reports when the error differs from slot 1 or when slot 1's copy is older than 300
        /// seconds. Records move down only when a report is made.
        /// </summary>
        private bool CheckSecondMessage(ActualCommsError failReason, out bool doMoveRecordDown)
        {
            bool doReport;
            if (_messageInformation[1].IsMatchingError(failReason))
            {
                doReport = _messageInformation[1].TimeSince > TimeBetweenReportingSameErrorAgain;
                doMoveRecordDown = doReport;
            }
            else
            {
                doReport = true;
                doMoveRecordDown = true;
            }
            return doReport;
        }

        private void OnCommsErrorOccurred(ActualCommsError failReason)
        {
            // Copied into a local so that an unsubscribe on another thread cannot leave a null
            // handler between the check and the call.
            EventHandler<CommsErrorEventArgs> commsErrorEvent = ErrorOccurred;
            if (commsErrorEvent != null)
            {
                commsErrorEvent(this, new CommsErrorEventArgs(failReason));
            }
        }
        
        private void SendBackgroundCommand()
        {
            CommsRequest request = null;
            lock (_keyBackgroundSend)
            {
                if (_backgroundCommandList.Count > 0)
                {
                    request = _backgroundCommandList[0].Command;
                    // Repeating commands stay at the head of the queue. Only send-once commands
                    // are removed, so a repeating command at the head is resent every time and
                    // commands behind it wait.
                    if (_backgroundCommandList[0].SendOnceOnly)
                    {
                        _backgroundCommandList.RemoveAt(0);
                    }
                }
            }

            if (request != null)
            {
                ActualCommsError failReason = SendRequest(request);
                // Successes from queued commands do not reset the error state, so they do not
                // affect suppression.
                if (!failReason.IsNoError)
                {
                    RegisterMessageState(failReason);
                }
            }
        }
        
        private CommsRequest FindRefreshRequest(string command)
        {
            // Commands are normalised the same way as stored ones and compared without regard to
            // case.
            string convertedCommand = CommsRequest.MakeCommandToSend(command);

            CommsRequest cmdReq = null;
            foreach (RefreshCommand refreshCommand in _refreshList)
            {
                if (String.Compare(refreshCommand.Request.Command, convertedCommand, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    cmdReq = refreshCommand.Request;
                    break;
                }
            }

            return cmdReq;
        }

        private int IndexOfRefreshItem(string command)
        {
            string convertedCommand = CommsRequest.MakeCommandToSend(command);
            int indexOfItem = -1;
            for (int index = 0; index < _refreshList.Count; index++)
            {
                RefreshCommand item = _refreshList[index];
                if (String.Compare(item.Request.Command, convertedCommand, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    indexOfItem = index;
                    break;
                }
            }
            return indexOfItem;
        }

        private int RefreshListCount
        {
            get { lock (_key) { return _refreshList.Count; } }
        }

        /// <summary>
        /// Counts only the run of positive-priority items at the front of the list. This relies on
        /// SetRefreshValuePriority keeping them first.
        /// </summary>
        private int HighPriorityItemCount
        {
            get
            {
                lock (_key)
                {
                    int counter = 0;
                    foreach (RefreshCommand item in _refreshList)
                    {
                        if (item.Priority > 0)
                        {
                            counter++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    return counter;
                }
            }
        }

        private bool DoEndThread
        {
            // A zero-timeout poll of the end event. After Dispose closes the handle, this throws.
            get { return _endbackgroundThreadEvent.WaitOne(0, false); }
        }

        private ArInstrument Instrument { get; set; }
        #endregion
    }

    /// <summary>
    /// SendOnceOnly entries are removed after one send. Others stay queued until
    /// RemoveBackgroundCommand is called.
    /// </summary>
    class BackgroundCommsRequest
    {
        public BackgroundCommsRequest(CommsRequest command, bool sendOnceOnly)
        {
            Command = command;
            SendOnceOnly = sendOnceOnly;
        }

        public CommsRequest Command { get; private set; }
        public bool SendOnceOnly { get; private set; }
    }
}
